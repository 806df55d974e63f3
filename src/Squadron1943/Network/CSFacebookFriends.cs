/*
 * Sends the facebookIds string as the only payload field under FACEBOOK_FRIENDS.
 */
using LanleFen;

namespace Squadron1943.Network
{
	public class CSFacebookFriends: CSMessage
	{
		public string facebookIds;

		public CSFacebookFriends (string facebookIds)
		{
			this.facebookIds = facebookIds;
		}

		public override string GetEvent ()
		{
			return Events.FACEBOOK_FRIENDS;
		}
	}
}
