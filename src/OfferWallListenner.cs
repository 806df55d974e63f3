/*
 * Keeps the offer-wall button matched to whether an offer wall exists, and turns claimed offer
 * rewards into currency. Handlers are added to static events in Start and removed in OnDestroy.
 */
using System;
using Elite.Data;
using UnityEngine;

public class OfferWallListenner : MonoBehaviour
{
	[SerializeField]
	private GameObject btnOfferWall;

	private void Start()
	{
		MissionHandler.OnRewardClaimed += OnRewardClaim;
		RestAPIClient.WhenHasOfferWall += WhenSomethingChangeInOfferWall;
		btnOfferWall.SetActive(OfferWallController.Instance.isHasOfferWall);
	}

	private void WhenSomethingChangeInOfferWall(bool hasOfferWall)
	{
		btnOfferWall.SetActive(hasOfferWall);
	}

	private void OnRewardClaim(string reward)
	{
		// Reward text is an amount, a space, then a currency name. "150 Gem" adds 150 gems;
		// unknown names are ignored.
		int spaceIndex = reward.LastIndexOf(" ");
		int amount = int.Parse(reward.Substring(0, spaceIndex));
		switch (reward.Substring(spaceIndex + 1, reward.Length - (spaceIndex + 1)))
		{
		case "Star":
			PersistentSingleton<GameUnit>.Instance.AddStar(amount);
			break;
		case "Gem":
			PersistentSingleton<GameUnit>.Instance.AddGem(amount);
			break;
		}
	}

	public void OpenOfferWall()
	{
		OfferWallController.Instance.ShowOfferWall();
	}

	private void OnDestroy()
	{
		MissionHandler.OnRewardClaimed -= OnRewardClaim;
		RestAPIClient.WhenHasOfferWall -= WhenSomethingChangeInOfferWall;
	}
}
