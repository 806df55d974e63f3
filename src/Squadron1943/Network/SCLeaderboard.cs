/*
 * Handles the leaderboard reply. Decode builds the nested Leaderboard and its topRanking list of
 * Players from dictionaries. OnData then publishes it to DataLeaderboardSrc, hides both loading
 * indicators, and sizes both ranking list views to the topRanking count before setting up their
 * scrolling and showing the content.
 */
using LanleFen;
using UnityEngine;
using System.Linq;

namespace Squadron1943.Network
{
	public class SCLeaderboard: SCMessage
	{
		public Leaderboard leaderboard;

        public override string GetEvent()
        {
            return Events.LEADERBOARD;
        }

        public override void OnData()
        {
			DataLeaderboardSrc.leaderboardEndlessData = leaderboard;
			ShowRankingEndLess.Instance.Loading.SetActive (false);
			ShowRankingEndLess.Instance.LoadingRankingLocal.SetActive (false);
			ShowRankingEndLess.Instance.mLoopListView[0].mListItemTotalCount = leaderboard.topRanking.Count;
			ShowRankingEndLess.Instance.mLoopListView[1].mListItemTotalCount = leaderboard.topRanking.Count;
			ShowRankingEndLess.Instance.mLoopListView[0].SetupScroll(0);
			ShowRankingEndLess.Instance.mLoopListView[1].SetupScroll(1);
			ShowRankingEndLess.Instance.ShowContentLeaderboard(leaderboard.topRanking.Count);
        }
    }
}
