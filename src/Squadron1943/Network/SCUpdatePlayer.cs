/*
 * Copies country, name, code and Facebook id from the returned player into OnlineCache; the
 * player's other fields are not stored.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCUpdatePlayer: SCMessage
	{
		public Player player;

        public override string GetEvent()
        {
            return Events.UPDATE_PLAYER;
        }

        public override void OnData()
        {
            OnlineCache.Country = player.country;
			OnlineCache.Name = player.name;
			OnlineCache.Code = player.code;
			OnlineCache.FacebookId = player.facebookId;
        }
    }
}
