/*
 * Handles the token check. Status 0 sends the current player, as after SCGetToken; status 2
 * requests a fresh token; any other status does nothing beyond the log.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCValidateToken: SCMessage
	{
		public const int TOKEN_INVALID = 2;

        public override string GetEvent()
        {
            return Events.VALIDATE_TOKEN;
        }

        public override void OnData()
        {
            Debug.Log("validateTocken");
            if (status == SUCCESS)
            {
                new CSUpdatePlayer(Player.GetCurPlayer()).Send();
            }
            else if (status == TOKEN_INVALID)
            {
                new CSGetToken().Send();
            }
        }
    }
}
