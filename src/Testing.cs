/*
 * Draws one on-screen debug button that reports a non-fatal error through Crashlytics.
 */
using UnityEngine;
using Fabric.Crashlytics;

public class Testing : MonoBehaviour
{
    public void OnGUI()
    {
        var buttonRect = new Rect(30, 100, 70, 50);
        if (GUI.Button(buttonRect, "FC-v2"))
        {
            Debug.Log("Crash");
            Crashlytics.ThrowNonFatal();
        }
    }
}
