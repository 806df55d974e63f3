/*
 * Reply on the PONG event, which differs from the PING event; OnData only logs.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCPong: SCMessage
	{
        public override string GetEvent()
        {
            return Events.PONG;
        }

        public override void OnData()
        {
            Debug.Log("SCPong");
        }
    }
}
