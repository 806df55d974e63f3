/*
 * Asks for a new token; it has no fields, so its payload is an empty dictionary.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class CSGetToken : CSMessage
	{
		public CSGetToken ()
		{
		}

        public override string GetEvent()
        {
			return Events.GET_TOKEN;
        }
    }
}
