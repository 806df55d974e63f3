/*
 * Sends a Player under UPDATE_PLAYER; encode turns the player into a nested dictionary under the
 * player key.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class CSUpdatePlayer: CSMessage
	{
		public Player player;

		public CSUpdatePlayer (Player player)
		{
			this.player = player;
		}

        public override string GetEvent()
        {
            return Events.UPDATE_PLAYER;
        }
    }
}
