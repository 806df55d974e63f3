/*
 * Forwards this object's Awake, Start, OnEnable and OnDisable callbacks to UnityEvents set in the
 * inspector. DeactiveGameObject turns off a given object after a short delay.
 */
using UnityEngine;

using UnityEngine.Events;
using Sound;
using MEC;

public class EventStateGameObject : MonoBehaviour
{
    #region Member Variables ---------------------------------------------------

    public UnityEvent onAwake;
    public UnityEvent onStart;
    public UnityEvent onEnable;
    public UnityEvent onDisable;

    #endregion

    #region Unity Callbacks ----------------------------------------------------

    void Awake()
    {
        onAwake.Invoke();
    }
    void Start()
    {
        onStart.Invoke();
    }
    void OnEnable()
    {
        onEnable.Invoke();
    }
    void OnDisable()
    {
        onDisable.Invoke();
    }
    #endregion

    #region PublicMethods ------------------------------------------------------
    public void DeactiveGameObject(GameObject input)
    {
       
        // MEC runs the deactivation 0.05 seconds later instead of during the current call.
        Timing.CallDelayed(0.05f, () =>
        {
            input.SetActive(false);
        });
    }

    #endregion


}
