/*
 * Requests a leaderboard; the uint type is stored as an int field for the payload.
 */
using LanleFen;

namespace Squadron1943.Network
{
	public class CSLeaderboard: CSMessage
	{
		public int type;
		
		public CSLeaderboard (uint type)
		{
			this.type = (int)type;
		}
		
		public override string GetEvent ()
		{
			return Events.LEADERBOARD;
		}
	}
}
