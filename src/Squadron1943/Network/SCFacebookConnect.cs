/*
 * Reply to FACEBOOK_CONNECT, carrying a token and a nested Player decoded from its own dictionary;
 * OnData only logs it.
 */
using LanleFen;
using UnityEngine;
using UnityEngine.UI;

namespace Squadron1943.Network
{
	public class SCFacebookConnect: SCMessage
	{
		public const int HAS_CONNECTED_BEFORE = 2;
		
		public string token;
		public Player player;

        public override string GetEvent()
        {
            return Events.FACEBOOK_CONNECT;
        }

        public override void OnData()
        {
            Debug.Log("SCFacebookConnect");
        }
    }
}
