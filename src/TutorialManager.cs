/*
 * Runs the first-achievement tutorial as a queue of Notify steps shown one at a time. Start hides
 * the object unless ClientDataCache.FirstAchievementTut() is true; otherwise it links each step to
 * this manager and waits for the first claimable achievement. That event sets OnFirstX, disables
 * Esc-as-back and shows the first step. Each step calls DisableObjectNotify and NextNotify when
 * clicked; after the last one the manager hides itself, stores 0 under FirstAchievementTut and
 * restores Esc. OnDestroy unhooks the events and restores input on every step if the tutorial
 * never finished.
 */
using System;
using DG.Tweening;
using Elite.Data;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;
    public GameObject blurFocus;
    private Vector3 originScale;

    public float durationTweening = 0.5f;
    public Ease scaleEaseType = Ease.OutExpo;

    public GameObject objectNotify;
    [Space(3)]
    public System.Collections.Generic.List<Notify> queueNotify;
    /// <summary>
    /// -1 means no step shown yet; NextNotify pre-increments, so its first call shows index 0.
    /// </summary>
    private int currentNotify = -1;

    private bool firstTimeNotify = false;

    public System.Action onFirstCompleteAchievement;
    public System.Action canTakeActionNotify;
    private int subscribeCount;
    private bool completed;

    public static bool TutorialAvailable;

    public static bool OnFirstX;

    public static bool OnMainScreen = true;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroys the earlier component (not its GameObject) so the newest instance wins.
            DestroyImmediate(Instance);
            Instance = this;
        }
    }

    private void Start()
    {
        firstTimeNotify = ClientDataCache.FirstAchievementTut();
        if (!firstTimeNotify)
        {
            gameObject.SetActive(false);
            return;
        }
        blurFocus.gameObject.SetActive(false);
        originScale = blurFocus.transform.localScale;
        for (int i = 0; i < queueNotify.Count; i++)
        {
            var notify = queueNotify[i];
            notify._mother = this;
        }

        canTakeActionNotify += FireTutorial;
        onFirstCompleteAchievement += OnFirstComplete;
        // Records that the handlers are attached so OnDestroy removes them only once.
        subscribeCount = 1;
        // The first claimable achievement in the menu starts the tutorial; one already claimable
        // on arrival counts too (the menu's re-raise comes before Start).
        AchievementHandler.AchievementComplete += OnAchievementComplete;
        if (PersistentSingleton<AchievementHandler>.Instance.CheckCanClaim())
        {
            OnAchievementComplete();
        }
    }

    private void OnAchievementComplete()
    {
        // Unsubscribed first so later achievements cannot restart the tutorial.
        AchievementHandler.AchievementComplete -= OnAchievementComplete;
        onFirstCompleteAchievement();
        canTakeActionNotify();
    }

    private void OnDestroy()
    {
        if (subscribeCount == 1)
        {
            canTakeActionNotify -= FireTutorial;
            onFirstCompleteAchievement -= OnFirstComplete;
            AchievementHandler.AchievementComplete -= OnAchievementComplete;
            subscribeCount = 0;
        }

        if (!completed)
        {
            for (int i = 0; i < queueNotify.Count; i++)
            {
                var notify = queueNotify[i];
                notify.ForceEventOn();
            }
        }
        ZUIManager.Instance.EscIsBack = true;
    }

    private void OnFirstComplete()
    {
        OnFirstX = true;
    }

    private void FireTutorial()
    {
        ZUIManager.Instance.EscIsBack = false;
        NextNotify();
    }

    public void SetFocus(Vector3 canvasTargetPosition, Action action = null)
    {
        if (objectNotify)
        {
            objectNotify.transform.position = canvasTargetPosition;
            objectNotify.SetActive(true);
        }

        blurFocus.transform.position = canvasTargetPosition;
        // The blur starts 0.5 larger on x and y and tweens back to its original scale, shrinking
        // onto the target; the callback runs when the tween completes.
        blurFocus.transform.SetLocalScale(originScale.x + 0.5f, originScale.y + 0.5f, originScale.z);

        blurFocus.SetActive(true);
        blurFocus.transform.DOScale(originScale, durationTweening).SetEase(scaleEaseType).OnComplete(() =>
        {
            action?.Invoke();
        });
    }

    public void DisableObjectNotify()
    {
        blurFocus.SetActive(false);
        if (objectNotify)
        {
            objectNotify.SetActive(false);
        }
    }

    public void NextNotify()
    {
        int sizeNoti = queueNotify.Count;
        // With three steps, calls move currentNotify through -1, 0, 1, 2, showing each step; the
        // fourth call finds 2 == 2 and finishes.
        if (currentNotify < sizeNoti - 1)
        {
            currentNotify++;
            var notify = queueNotify[currentNotify];
            notify.TakeAction();
        }
        else
        {
            this.gameObject.SetActive(false);
            if (currentNotify == sizeNoti - 1)
            {
                var noti = queueNotify[currentNotify];
                // Stops the last step's coroutines and, if it uses a result delay, re-enables the
                // EventSystem.
                noti.ForceEventOn();
            }
            completed = true;
            ConvertPlayerPrefToSaveGame.SetInt("FirstAchievementTut", 0);
            ZUIManager.Instance.EscIsBack = true;
        }
    }
}
