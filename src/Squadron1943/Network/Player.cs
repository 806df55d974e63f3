/*
 * Player record exchanged with the server through its public fields. GetCurPlayer builds one from
 * OnlineCache, the game's currency counts and the serialized upgrade profile.
 */
using Elite.Data;
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class Player
	{
		public string code;
		public string name;
		public string country;
		public string facebookId;
		public string avatar;
		public int gold;
		public int diamond;
		public long levelValue;
		public int ranking = 1;
		public int endless;
		public string data;

		public int score;

		public int win;
		public int lose;
		public int exp;
		public int medal;

		public int status;
		public long createDate;
		public long lastUpdate;

        public bool offline;

		public static Player GetCurPlayer()
		{
			// Fields not listed here, such as win, lose, status and offline, keep their defaults.
			// Note that endless takes OnlineCache.Score and score takes ScoreLocal.
			return new Player() {
				code = OnlineCache.Code,
				name = OnlineCache.Name,
				country = OnlineCache.Country,
				facebookId = OnlineCache.FacebookId,
				avatar = OnlineCache.Avatar,
				gold = PersistentSingleton<GameUnit>.Instance.StarNumber,
				diamond = PersistentSingleton<GameUnit>.Instance.GemNumber,
				levelValue = OnlineCache.LevelValue,
				ranking = OnlineCache.Ranking,
				endless = OnlineCache.Score,
				score = OnlineCache.ScoreLocal,
				data = PlayerProfileInfo.GetCurProfile().ToString()
			};
		}
	}
}
