/*
 * On enable, rebuilds the unlocked-plane code and pushes the player's data to the server, then
 * opens the first ranking tab. Each tab shows the spinner, highlights itself, hides the old list
 * and requests its offline leaderboard. ShowRankingEndLess later fills the list and shows it.
 */
using Elite.Data;
using Squadron1943.Network;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class UILocalRanking : MonoBehaviour
{
    /// <summary>
    /// The values count up from 0, so WORLD_OFFLINE is 3, COUNTRY_OFFLINE is 4 and FRIEND_OFFLINE
    /// is 5.
    /// </summary>
    public enum RankType
    {
        WORLD,
        COUNTRY,
        FRIEND,
        WORLD_OFFLINE,
        COUNTRY_OFFLINE,
        FRIEND_OFFLINE,
        WORLD_ENDLESS,
        COUNTRY_ENDLESS,
        FRIEND_ENDLESS
    }
    public GameObject[] Light;

    void OnEnable()
    {
        ChangeListPlayer();
        // The local level value is sent only while every mode's highest level is below 21.
        if (ClientDataCache.LevelHighestNormalMode < 21 && ClientDataCache.LevelHighestHardMode < 21 && ClientDataCache.LevelHighestCrazyMode < 21)
        {
            new CSLocalLevelValue(OnlineCache.LevelValue, OnlineCache.ScoreLocal).Send();
        }
        new CSUpdatePlayer(Player.GetCurPlayer()).Send();
        ChooseTypeRanking(0);
    }

    public void ChooseTypeRanking(int tabIndex)
    {
        // The spinner is shown and the old content hidden until ShowContentLeaderboard turns it
        // back on; a tabIndex outside 0 to 2 sends no request.
        SgkSingleton<ShowRankingEndLess>.Instance.LoadingRankingLocal.SetActive(true);
        for (int i = 0; i < Light.Length; i++)
        {
            Light[i].SetActive(i == tabIndex);
        }
        SgkSingleton<ShowRankingEndLess>.Instance.contentLocal.SetActive(false);

        // Tab 0 requests type 3, tab 1 type 4 and tab 2 type 5.
        switch (tabIndex)
        {
            case 0:
                {
                    new CSLeaderboard((uint)RankType.WORLD_OFFLINE).Send();
                    break;
                }
            case 1:
                {
                    new CSLeaderboard((uint)RankType.COUNTRY_OFFLINE).Send();
                    break;
                }
            case 2:
                {
                    new CSLeaderboard((uint)RankType.FRIEND_OFFLINE).Send();
                    break;
                }
        }
    }
    private int basePlaneDigit;
    private int wildcatDigit;
    private int hellcatDigit;
    private int f100Digit;
    private int xp55Digit;

    private void ChangeListPlayer()
    {
        basePlaneDigit = 1;

        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked)
            wildcatDigit = 1;
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).isUnlocked)
            hellcatDigit = 1;
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.F100).isUnlocked)
            f100Digit = 1;
        if (EliteNewSingleton<AirCraftHandler>.Instance.GetAirCraft(AirCraftKind.Xp55).isUnlocked)
            xp55Digit = 1;

        // Same encoding as ShowPopUpChoose.ChangeListPlayer; with only Xp55 unlocked the value is
        // 10001.
        ShowPopUpChoose.listPlane = basePlaneDigit * 10000 + wildcatDigit * 1000 + hellcatDigit * 100 + f100Digit * 10 + xp55Digit;

    }
}
