/*
 * Holds the saved progress that GameDataManager writes with BinaryFormatter, which needs the
 * Serializable attribute. currentDateTime decides whether a local or a cloud copy is newer.
 */
using System;
using UnityEngine;

[System.Serializable]

public class GameData {
    public bool hasRatedApp;
    public bool isFirstTime;
    public int totalCoins;
    public int highestScore;
    public DateTime currentDateTime;
    public Avatars currentAvatar;
    public GPGS_FaliedStatus currentGPGSStatus;

    public GameData(DateTime dateTime, int coins = 0, int score = 0, bool firstTimer = true, bool appRate = false){
        currentDateTime = dateTime;
        totalCoins = coins;
        highestScore = score;
        isFirstTime = firstTimer;
        hasRatedApp = appRate;
    } 
}
