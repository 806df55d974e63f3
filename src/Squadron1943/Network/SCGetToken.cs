/*
 * Stores the token and code the server issued, then sends the current player with CSUpdatePlayer.
 * Because GetCurPlayer reads OnlineCache.Code, the update goes out under the new code.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCGetToken : SCMessage
	{
		public string token;
		public string code;

        public override string GetEvent()
        {
            return Events.GET_TOKEN;
        }

        public override void OnData()
        {
            OnlineCache.Token = token;
			OnlineCache.Code = code;
            Debug.Log("SCGetToken");
            new CSUpdatePlayer(Player.GetCurPlayer()).Send();
        }
    }
}
