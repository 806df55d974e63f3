// Stand-in for the offer-wall service (an ad service): there is no offer wall here, so it is never
// available, showing it only logs, and neither availability changes nor claimed rewards are ever
// reported.
using System;
using UnityEngine;

public class OfferWallController
{
    public static OfferWallController Instance { get; } = new OfferWallController();
    public bool isHasOfferWall => false;
    public void ShowOfferWall() => Debug.Log("[OfferWall] no offer wall");
}

public static class RestAPIClient
{
    public static event Action<bool> WhenHasOfferWall;
}

public static class MissionHandler
{
    public static event Action<string> OnRewardClaimed;
}
