/*
 * Restarts a set of UI blink animations through a scene-wide instance. The first instance becomes
 * instance, and any instance's destruction clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BlinkImageUIManager : MonoBehaviour
{
    #region Member Variables ---------------------------------------------------
    public static BlinkImageUIManager instance;
    public List<Animator> listImageBlink;

    #endregion

    #region Unity Callbacks ----------------------------------------------------
    void Awake()
    {
        if (instance == null)
            instance = GetComponent<BlinkImageUIManager>();
    }

    void OnDestroy()
    {
        instance = null;
    }
    #endregion

    #region PublicMethods ------------------------------------------------------
    public void StartBlink()
    {
        foreach (var imageBlink in listImageBlink)
        {
            // Rebind resets each Animator to its default state, so the blink plays from the start.
            imageBlink.Rebind();
        }
    }

    #endregion
}
