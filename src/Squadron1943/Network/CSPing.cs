/*
 * Fieldless ping, sent as an empty payload on the PING event.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class CSPing : CSMessage
	{
		public CSPing ()
		{
		}

		public override string GetEvent ()
		{
			return Events.PING;
		}
	}	
}
