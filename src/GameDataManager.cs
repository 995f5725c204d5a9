/*
 * Keeps one instance that owns the player's GameData, stored as a binary file in the persistent
 * data path. On the first Start it initializes the score and menu managers, loads or creates the
 * save file, applies the saved avatar to the menu and shows the app-rate panel if the app has not
 * been rated. Saves stamp the current UTC time, so a cloud copy can be compared with the local
 * one. The newer copy is kept and written back locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class GameDataManager : MonoBehaviour {

	public static GameDataManager instance;
	public GameData gameData;
	public Text testDisplay;
	public GameObject tutorialBlocker, tutorial;
	public GameObject appRate, moreApps;
	public int characterIndex;

	// Use this for initialization
	void Start () {
		// A second copy finds instance already set and destroys its own object.
		if (instance == null ){
			instance = this;
		FindObjectOfType<ScoreManager>().Initialize();
        FindObjectOfType<MenuManager>().Initialize();
		// StartCoroutine runs FileSetup up to its first yield at once, so gameData is loaded or
		// created before the avatar is read below.
		StartCoroutine (FileSetup());
		// The body ends with break, so it runs at most once, and only when MenuManager.instance
		// exists.
		while (MenuManager.instance) {
			// The avatar's enum value serves as the carousel index that the character selection
			// screen reads.
			characterIndex = (int)gameData.currentAvatar;
			switch (gameData.currentAvatar) {
			case Avatars.REGULAR_BOY:
				MenuManager.instance.BoyToggle ();
				break;
			case Avatars.REGULAR_GIRL:
				MenuManager.instance.GirlToggle ();
				break;
			case Avatars.THIN_MAN_3:
				MenuManager.instance.ThinMan3Toggle ();
				break;
			case Avatars.SLIM_MAN_3:
				MenuManager.instance.SlimMan3Toggle ();
				break;
			case Avatars.FAT_GIRL:
				MenuManager.instance.FatGirlToggle ();
				break;
			case Avatars.SLIM_GIRL:
				MenuManager.instance.SlimGirlToggle ();
				break;
			default:
				break;
			}
			break;
		}

			if(!gameData.hasRatedApp){
				appRate.SetActive(true);
			}
			else{
				appRate.SetActive(false);
			}
		} else {
			Destroy (this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
    private  IEnumerator CheckForCloudData () {
        yield return 0;
    } 
	public IEnumerator FileSetup () {
		// With no file, the defaults are written: zero coins and score, first time set and not
		// rated. Otherwise the file is loaded and the menu's coin total is refreshed.
		if(!File.Exists(DataPath())) {
			FileStream dataStream = File.Create (DataPath());
			BinaryFormatter binaryFormatter = new BinaryFormatter ();
			gameData = new GameData(DateTime.UtcNow,0,0,true,false);
			binaryFormatter.Serialize (dataStream, gameData);
			dataStream.Close ();
		}
		//if there is a local file the use it as the save file
		else if(File.Exists(DataPath())) {
			this.LoadLocalMethod();
			GameManager.instance.UpdateTotalCoinsInMenu(gameData.totalCoins);
		}
        yield return 0;
	}

    private static string DataPath () {
        return Application.persistentDataPath + "/ski-racer-data";
    }

    public IEnumerator SaveGameDataLocal () {
        FileStream dataStream = File.Open (DataPath(),FileMode.OpenOrCreate);
        BinaryFormatter binaryFormatter = new BinaryFormatter ();
        // Each save stamps the current UTC time, which GetBinaryFromCloud compares against the
        // cloud copy.
        gameData.currentDateTime = DateTime.UtcNow;
        binaryFormatter.Serialize (dataStream, gameData);
        dataStream.Close ();
        yield return 0;
    }

    public void SaveLocalMethod () {
        FileStream dataStream = File.Open (DataPath(),FileMode.OpenOrCreate);
        BinaryFormatter binaryFormatter = new BinaryFormatter ();
        gameData.currentDateTime = DateTime.UtcNow;
        binaryFormatter.Serialize (dataStream, gameData);
        dataStream.Close ();
    }

    public bool IsFileReady (string filename){
            try{ // check if the file is currently in use
            // FileShare.None fails while another handle has the file open. That exception, a
            // missing file or an empty file all yield false.
            using (FileStream inputStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.None)){
                return inputStream.Length > 0;  
            }
            }catch (Exception){
                return false;   
            }
    }

    public IEnumerator LoadGameDataLocal () {
        using FileStream fileStream = File.Open (DataPath(),FileMode.Open);
        BinaryFormatter binaryFormatter = new BinaryFormatter ();
        gameData = (GameData)binaryFormatter.Deserialize (fileStream);
        fileStream.Close();
        yield return 0;
    }

    public void LoadLocalMethod () {
        using FileStream fileStream = File.Open (DataPath(),FileMode.Open);
        BinaryFormatter binaryFormatter = new BinaryFormatter ();
        gameData = (GameData)binaryFormatter.Deserialize (fileStream);
        fileStream.Close();
    }  

    public IEnumerator SetBinaryDataForCloud () {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        gameData.currentDateTime = DateTime.UtcNow;
        bf.Serialize(ms, gameData);
        yield return 0;
    } 

    public IEnumerator GetBinaryFromCloud (byte[] byteArray) {
            // An empty payload leaves gameData untouched and only saves it locally.
            if(byteArray.Length == 0) {
                StartCoroutine (SaveGameDataLocal());
                yield break;
            }
            MemoryStream memStream = new MemoryStream();
            BinaryFormatter binForm = new BinaryFormatter();

            memStream.Write(byteArray,0,byteArray.Length);
            memStream.Seek(0,SeekOrigin.Begin);
            GameData gameDataFromCloud = (GameData) binForm.Deserialize(memStream);

            // The later timestamp wins. An older cloud copy leaves the local data in place, a
            // newer one replaces it, and equal times keep the local data. In every case the result
            // is saved locally with a fresh timestamp.
            if(gameDataFromCloud.currentDateTime < gameData.currentDateTime){
                StartCoroutine (SetBinaryDataForCloud());
            }
            else if (gameDataFromCloud.currentDateTime > gameData.currentDateTime) {
                gameData = gameDataFromCloud;
            }
            StartCoroutine (SaveGameDataLocal());
            TestDisplayData();
            yield return 0;
    }

    public void TestIncrement () {
        // Adds fixed amounts, 10 coins and 50 points, without saving.
        gameData.totalCoins+=10;
        gameData.highestScore+=50;
    }

    public void TestCloudSave () {

   }

   public void TestCloudLoad () {
   
   }

   public void TestDisplayData () {

   }
}
