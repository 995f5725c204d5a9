/*
 * Sets up Firebase Analytics once for the whole game and offers static LogEvent overloads that
 * other scripts call. Awake starts a dependency check, and the flag isInitialized becomes true
 * only after the check succeeds and collection and user properties are set. Until then, each
 * LogEvent call sends nothing and starts another check instead. The component also logs
 * Main_Menu_Screen whenever a matching scene finishes loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using Firebase;
using UnityEngine.SceneManagement;

public class AnalyticsManager : UnityEngine.MonoBehaviour
{
    public static AnalyticsManager instance = null;

    /// <summary>
    /// Static, so the static LogEvent methods can read it without an instance. It is set to true
    /// only in InitializeFirebase.
    /// </summary>
    public static bool isInitialized = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            StartCoroutine(InitializeAnalytics());
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    public void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator InitializeAnalytics()
    {
        UnityEngine.Debug.Log("Firebase is initializing for first time.");
        Initialization();
        yield return 0;
    }

    /// <summary>
    /// Before initialization the event is not recorded. For example, an early Placement_5_Loaded is
    /// lost and only starts another dependency check; several early calls each start their own
    /// check.
    /// </summary>
    public static void LogEvent(string parameterOne)
    {
        if(isInitialized)
        {
            UnityEngine.Debug.Log("Firebase is initialized. Submitting events.");
            FirebaseAnalytics.LogEvent(parameterOne);
        }
        else
        {
            UnityEngine.Debug.Log("Firebase is not initialized. Trying to initialize again.");
            Initialization();
        }
    }

    public static void LogEvent(string parameterOne, string parameterTwo, double value)
    {
        if (isInitialized)
        {
            UnityEngine.Debug.Log("Firebase is initialized. Submitting events.");
            FirebaseAnalytics.LogEvent(parameterOne, parameterTwo, value);
        }
        else
        {
            UnityEngine.Debug.Log("Firebase is not initialized. Trying to initialize again.");
            Initialization();
        }
    }

    public static void LogEvent(string parameterOne, string parameterTwo, int value)
    {
        if (isInitialized)
        {
            UnityEngine.Debug.Log("Firebase is initialized. Submitting events.");
            FirebaseAnalytics.LogEvent(parameterOne, parameterTwo, value);
        }
        else
        {
            UnityEngine.Debug.Log("Firebase is not initialized. Trying to initialize again.");
            Initialization();
        }
    }

    /// <summary>
    /// The check runs asynchronously, and its result is handled in the continuation. Any status
    /// other than Available logs an error and leaves isInitialized false, so the next LogEvent call
    /// retries.
    /// </summary>
    static void Initialization()
    {
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            Firebase.DependencyStatus dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                UnityEngine.Debug.LogError(System.String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });
    }

    static void InitializeFirebase()
    {
        UnityEngine.Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        UnityEngine.Debug.Log("Set user properties.");
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
        FirebaseAnalytics.SetUserId(UnityEngine.SystemInfo.deviceUniqueIdentifier);

        // The flag is set before the Splash_Screen call, so that event is sent instead of starting
        // another initialization.
        isInitialized = true;
        UnityEngine.Debug.Log("Firebase is initialized. Safe to submit events.");
        LogEvent("Splash_Screen");
    }

    /// <summary>
    /// The sceneLoaded subscription follows the component's enabled state, so a disabled or
    /// destroyed copy stops receiving scene loads.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Matches either by name or by build index 1, so a scene that satisfies only one of the
        // two tests still logs the event.
        if(scene.name == "GameScene" || scene.buildIndex == 1)
        {
            LogEvent("Main_Menu_Screen");
        }
    }
}
