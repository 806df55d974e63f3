/*
 * Singleton holding the ranking screens' scroll views, content roots and spinners. Start sends the
 * current player to the server. ShowContentLeaderboard sets the item count on whichever list is
 * active, then after 0.1 seconds scrolls it to the top and shows its content.
 */
using Squadron1943.Network;
using ZenveZa;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowRankingEndLess : ZenveZa.SgkSingleton<ShowRankingEndLess>
{
    public GameObject Loading;
    public ScrollRect scrollEndless;
    public GameObject contentEndless;
    public ScrollRect scrollLocal;
    public GameObject contentLocal;
    public GameObject PopUpProfileRaninkItem;
    public GameObject LoadingRankingLocal;
    public DataLeaderboardSrc[] mLoopListView;

    /// <summary>
    /// Created once and reused by every call, instead of allocating a new wait each time.
    /// </summary>
    private WaitForSeconds delayShowContent = new WaitForSeconds(0.1f);
    void Start()
    {
        new CSUpdatePlayer(Player.GetCurPlayer()).Send();
       
    }
    public void ShowProfile(int st)
    {
        // The chosen row index is stored in a static field before the profile popup opens 0.03
        // seconds later.
        ProfileRankinkItem.stItem = st;
        this.Delay(0.03f, () => { PopUpProfileRaninkItem.SetActive(true); });
    }
    public void ShowContentLeaderboard(int count)
    {
        StartCoroutine(DelayShowContentLeaderboard(count));
    }
    private System.Collections.IEnumerator DelayShowContentLeaderboard(int count)
    {
        // Entry 0 drives the endless list and entry 1 the local list; if both are active, both
        // receive the same count.
        if (ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.scrollEndless.gameObject.activeSelf)
        {
            mLoopListView[0].mLoopListView.RefreshAllShownItemWithFirstIndex(0);
            mLoopListView[0].mLoopListView.SetListItemCount(count, true);
        }
        if (ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.scrollLocal.gameObject.activeSelf)
        {
            mLoopListView[1].mLoopListView.RefreshAllShownItemWithFirstIndex(0);
            mLoopListView[1].mLoopListView.SetListItemCount(count, true);
        }
        yield return delayShowContent;
        if (ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.scrollEndless.gameObject.activeSelf)
        {
            ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.scrollEndless.verticalNormalizedPosition = 1;
            ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.contentEndless.SetActive(true);
        }
        if (ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.scrollLocal.gameObject.activeSelf)
        {
            ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.scrollLocal.verticalNormalizedPosition = 1;
            ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.contentLocal.SetActive(true);
        }

    }
   
}
