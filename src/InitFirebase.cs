using Firebase.Analytics;

/// <summary>
/// Turns on Firebase analytics once per session and records that it is ready.
/// </summary>
public class InitFirebase : PersistentSingleton<InitFirebase>
{
    public bool firebaseInitialized;

    protected override void Awake()
    {
        base.Awake();
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        firebaseInitialized = true;
    }
}
