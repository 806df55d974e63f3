/*
 * Sends a long level value and an int score under the LOCAL_LEVEL_VALUE event, each as a payload
 * field.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class CSLocalLevelValue: CSMessage
	{
		public long levelValue;
		public int score;

		public CSLocalLevelValue (long levelValue, int score)
		{
			this.levelValue = levelValue;
			this.score = score;
		}

        public override string GetEvent()
        {
            return Events.LOCAL_LEVEL_VALUE;
        }
    }
}
