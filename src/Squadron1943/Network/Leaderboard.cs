/*
 * Holds a type, one player and the top-ranking player list, all filled by DictionaryUtils.Decode.
 */
using System.Collections.Generic;
using LanleFen;

namespace Squadron1943.Network
{
	public class Leaderboard
	{
		public int type;
		public Player player;
		public List<Player> topRanking;
	}
}
