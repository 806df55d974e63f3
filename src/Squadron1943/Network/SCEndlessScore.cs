/*
 * Reply to ENDLESS_SCORE. Decode fills score plus the inherited status and message, and OnData
 * only logs.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
	public class SCEndlessScore: SCMessage
	{
		public int score;

        public override string GetEvent()
        {
            return Events.ENDLESS_SCORE;
        }

        public override void OnData()
        {
            Debug.Log("SCEndlessScore");
        }
    }
}
