using UnityEngine;

/// <summary>
/// Cross-promotion banner. Both buttons log an analytics event before either hiding the banner or
/// opening its store page.
/// </summary>
public class GoCricket : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CloseCricketAd()
    {
        AnalyticsManager.LogEvent("Cricket_Download_Closed");
        gameObject.SetActive(false);
    }

    public void GoCricketLink()
    {
        AnalyticsManager.LogEvent("Cricket_Download_Click");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.freecricketgame");
    }
}
