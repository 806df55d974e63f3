/*
 * Persistent singleton holding three flags that mark whether the upgrade, lucky wheel and lucky
 * box screens are open. Screens flip their flag with the Toggle methods, and every active-scene
 * change clears all three. Pausing while AdsOpenning is false, and quitting, both call
 * LogTimerToFirebase.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimerHoldOnUI : PersistentSingleton<TimerHoldOnUI>
{
    private static float timerHoldOnUIUpgrade;
    private static float timerHoldOnUILuckyWheel;
    private static float timerHoldOnUILuckyBox;

    /// <summary>
    /// Static, so any code can set it; while true, a pause skips the LogTimerToFirebase call.
    /// </summary>
    public static bool AdsOpenning;

    public bool uiUpgradeActive;
    public bool uiLuckyWheelActive;
    public bool uiLuckyBoxActive;
    
    private static string nameEvent = "TimeHoldOnUI";
    private static string nameParam1 = "UIUpgrade";
    private static string nameParam2 = "UILuckyWheel";
    private static string nameParam3 = "UILuckyBox";

    protected override void Awake()
    {
        base.Awake();
    }

    private void Start()
    {
        // Removed again in OnDestroy.
        SceneManager.activeSceneChanged += OnSceneChange;
    }

    private void OnDestroy()
    {
        SceneManager.activeSceneChanged -= OnSceneChange;
    }

    private void OnSceneChange(Scene arg0, Scene arg1)
    {
        // Clearing on scene change stops a flag left on in one scene from carrying into the next.
        DeactiveUI();
    }

    /// <summary>
    /// Flips rather than sets, so two toggles without an opposite one return the flag to its prior
    /// state.
    /// </summary>
    public void ToggleUIUpgrade()
    {
        uiUpgradeActive = !uiUpgradeActive;
    }

    public void ToggleUILuckyWheel()
    {
        uiLuckyWheelActive = !uiLuckyWheelActive;
    }

    public void ToggleLuckyBox()
    {
        uiLuckyBoxActive = !uiLuckyBoxActive;
    }

    private void ActiveUI()
    {
        uiUpgradeActive = true;
        uiLuckyWheelActive = true;
        uiLuckyBoxActive = true;
    }

    private void DeactiveUI()
    {
        uiUpgradeActive = false;
        uiLuckyWheelActive = false;
        uiLuckyBoxActive = false;
    }
    
    void OnApplicationPause(bool pause) {
        if(pause == true && AdsOpenning == false)
        {
            LogTimerToFirebase();
        }
    }

    private void OnApplicationQuit()
    {
        LogTimerToFirebase();
    }

    private void LogTimerToFirebase()
    {
    }
}
