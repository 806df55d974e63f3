/*
 * Sends an endless score under the ENDLESS_SCORE event; the score field becomes the payload key.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class CSEndlessScore: CSMessage
	{
		public int score;

		public CSEndlessScore (int score)
		{
			this.score = score;
		}

        public override string GetEvent()
        {
            return Events.ENDLESS_SCORE;
        }
    }
}
