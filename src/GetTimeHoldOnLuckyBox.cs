/*
 * Calls TimerHoldOnUI's ToggleLuckyBox once on every enable and once on every disable.
 */
using ZenveZa;
using UnityEngine;

public class GetTimeHoldOnLuckyBox : MonoBehaviour
{
	private void OnEnable()
	{
		PersistentSingleton<TimerHoldOnUI>.Instance.ToggleLuckyBox();
	}

	private void OnDisable()
	{
		PersistentSingleton<TimerHoldOnUI>.Instance.ToggleLuckyBox();
	}
}
