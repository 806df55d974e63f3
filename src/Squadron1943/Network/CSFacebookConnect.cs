/*
 * Sends a Facebook access token, id and name under FACEBOOK_CONNECT; each public field becomes a
 * payload key of the same name.
 */
using LanleFen;

namespace Squadron1943.Network
{
	public class CSFacebookConnect: CSMessage
	{
		public string facebookToken;
		public string facebookId;
		public string name;

		public CSFacebookConnect (string facebookToken, string facebookId, string name)
		{
			this.facebookToken = facebookToken;
			this.facebookId = facebookId;
			this.name = name;
		}

		public override string GetEvent ()
		{
			return Events.FACEBOOK_CONNECT;
		}
	}
}
