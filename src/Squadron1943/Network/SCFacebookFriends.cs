/*
 * Reply to FACEBOOK_FRIENDS with only the inherited status and message fields; OnData only logs.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCFacebookFriends: SCMessage
	{
        public override string GetEvent()
        {
            return Events.FACEBOOK_FRIENDS;
        }

        public override void OnData()
        {
            Debug.Log("SCFacebookFriends");
        }
    }
}
