using System;
using System.Collections;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Tells the callback whether the phone is connected.
    /// </summary>
    public IEnumerator CheckInternetConnection(Action<bool> action)
    {
        action(Application.internetReachability != NetworkReachability.NotReachable);
        yield break;
    }

    /// <summary>
    /// Until the tutorial has been closed once, a run starts with the tutorial shown and time stopped;
    /// GameManager.DisableTutorial undoes both.
    /// </summary>
    public void TutPrefs()
    {
        if (PlayerPrefs.GetInt("tutorialSeen") == 0)
        {
            GameDataManager.instance.tutorialBlocker.SetActive(true);
            GameDataManager.instance.tutorial.SetActive(true);
            Time.timeScale = 0;
        }
    }
}
