/*
 * Reply to LOCAL_LEVEL_VALUE carrying a long level value; OnData only logs.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCLocalLevelValue: SCMessage
	{
		public long levelValue;

        public override string GetEvent()
        {
            return Events.LOCAL_LEVEL_VALUE;
        }

        public override void OnData()
        {
            Debug.Log("SCLocalLevelValue");
        }
    }
}
