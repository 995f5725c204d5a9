using System.Collections;
using UnityEngine;

/// <summary>
/// Signs the player in and out through UnityEngine.Social and fills the menu's account labels. Kept
/// across scene loads, like the other service managers.
/// </summary>
public class GPGSManager : MonoBehaviour
{
    public static GPGSManager instance;

    public bool isAuthenticated;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public bool IsAuthenticated()
    {
        return isAuthenticated;
    }

    /// <summary>
    /// The status stays at WAITING_FOR_ACTIVITY_RESULT until the sign-in answers, so leaving the app
    /// for the sign-in screen does not pause a run.
    /// </summary>
    public IEnumerator InitializeGPGS()
    {
        bool answered = false;
        GameDataManager.instance.gameData.currentGPGSStatus = GPGS_FaliedStatus.WAITING_FOR_ACTIVITY_RESULT;
        Social.localUser.Authenticate(success =>
        {
            isAuthenticated = success;
            answered = true;
        });
        while (!answered)
        {
            yield return null;
        }
        GameDataManager.instance.gameData.currentGPGSStatus = isAuthenticated ? GPGS_FaliedStatus.SUCCESSFUL_EARLIER : GPGS_FaliedStatus.RETRYING;
        ProvideUserInfo();
    }

    /// <summary>
    /// Reads no game data: it runs from MenuManager.Initialize before the data is loaded.
    /// </summary>
    public void ProvideUserInfo()
    {
        if (isAuthenticated)
        {
            MenuManager.instance.ShowUserInfo(Social.localUser.id, Social.localUser.userName, "Disconnect");
        }
        else
        {
            MenuManager.instance.ShowUserInfo("XXXXXX", "XXXXXX", "Connect");
        }
    }

    public void ShowLearboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void Logout()
    {
        isAuthenticated = false;
    }
}
