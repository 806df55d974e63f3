/*
 * Debug helper holding a lazily created handle to java.lang.System and a method that logs the
 * current gem count.
 */
using UnityEngine;
using Elite.Data;

public class ForceCrash : MonoBehaviour
{
	private AndroidJavaObject crashObject;
	private AndroidJavaObject CrashObject
	{
		get
		{
			if (crashObject == null) 
			{
				crashObject = new AndroidJavaClass("java.lang.System");
			}
			return crashObject;
		}
	}

	public void ForceGameCrash(int i)
	{
		// The post-increment passes the old value of i and there is no exit condition, so the call
		// repeats until the stack is exhausted.
		ForceGameCrash (i++);
	}

	public void GetData ()
    {
		Debug.Log ("GetData: " + GameUnit.Instance.GemNumber);
	}
}
