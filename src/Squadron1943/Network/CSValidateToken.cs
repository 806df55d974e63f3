/*
 * Sends the stored token and code under VALIDATE_TOKEN; SCValidateToken handles the reply.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class CSValidateToken: CSMessage
	{
		public string token;
		public string code;

		public CSValidateToken (string token, string code)
		{
			this.token = token;
			this.code = code;
		}

        public override string GetEvent()
        {
            return Events.VALIDATE_TOKEN;
        }
    }
}
