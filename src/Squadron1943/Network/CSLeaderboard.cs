using LanleFen;

namespace Squadron1943.Network
{
	public class CSLeaderboard: CSMessage
	{
		public int type;
		
		public CSLeaderboard (int type)
		{
			this.type = type;
		}
		
		public override string GetEvent ()
		{
			return Events.LEADERBOARD;
		}
	}
}
