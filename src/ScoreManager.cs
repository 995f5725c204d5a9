using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the coins of the current run. The saved total lives in GameDataManager's game data, and
/// UpdateCoinCount moves the run's coins into it once.
/// </summary>
public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;

    public Text coinScoreBoard;
    private int coinScore;

    public void Initialize()
    {
        instance = this;
    }

    public void IncrementCoinScore(int coins)
    {
        coinScore += coins;
        UpdateCoinScoreBoard();
    }

    public void UpdateCoinScoreBoard()
    {
        coinScoreBoard.text = (GameDataManager.instance.gameData.totalCoins + coinScore).ToString();
    }

    public void UpdateCoinCount()
    {
        GameDataManager.instance.gameData.totalCoins += coinScore;
        GameDataManager.instance.SaveLocalMethod();
        coinScore = 0;
    }
}
