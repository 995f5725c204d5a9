/*
 * Tests GameDataManager's saving against a temporary directory that is unique to each test. Each
 * test resets the engine to that directory and adds the manager to a new GameObject before it
 * saves or loads. One test saves a full GameData to the local file and reads it back. The other
 * passes earlier-saved file bytes in as cloud data and checks that they replace the in-memory data
 * only when that data is older.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveDataTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own directory.
    /// </summary>
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "ski-tests-" + Guid.NewGuid().ToString("N"));

    private GameDataManager NewManager()
    {
        Engine.Reset(dataPath);
        return new GameObject("GameDataManager").AddComponent<GameDataManager>();
    }

    private byte[] SavedBytes(GameDataManager manager, int coins)
    {
        manager.gameData = new GameData(DateTime.UtcNow, coins);
        manager.SaveLocalMethod();
        // The bytes are copied out, so a later save that overwrites the file leaves them
        // unchanged.
        return File.ReadAllBytes(Path.Combine(dataPath, "ski-racer-data"));
    }

    [Fact]
    public void SavedGameDataLoadsBack()
    {
        GameDataManager manager = NewManager();
        manager.gameData = new GameData(DateTime.UtcNow, 120, 40, false, true) { currentAvatar = Avatars.FAT_GIRL };
        manager.SaveLocalMethod();
        // With the in-memory data cleared, the assertions can pass only on what was read back from
        // the file.
        manager.gameData = null;

        manager.LoadLocalMethod();

        Assert.Equal(120, manager.gameData.totalCoins);
        Assert.Equal(40, manager.gameData.highestScore);
        Assert.True(manager.gameData.hasRatedApp);
        Assert.False(manager.gameData.isFirstTime);
        Assert.Equal(Avatars.FAT_GIRL, manager.gameData.currentAvatar);
    }

    [Fact]
    public void CloudDataReplacesOnlyOlderLocalData()
    {
        GameDataManager manager = NewManager();
        byte[] older = SavedBytes(manager, 5);
        SavedBytes(manager, 7);

        // The cloud bytes hold 5 coins and an earlier time than the in-memory 7-coin data, so the
        // 7 coins must stay.
        manager.StartCoroutine(manager.GetBinaryFromCloud(older));
        manager.LoadLocalMethod();
        Assert.Equal(7, manager.gameData.totalCoins);

        byte[] newer = SavedBytes(manager, 9);
        // Backdating the in-memory data by a day makes the 9-coin cloud bytes the newer copy.
        manager.gameData = new GameData(DateTime.UtcNow.AddDays(-1), 3);
        manager.StartCoroutine(manager.GetBinaryFromCloud(newer));
        // This is asserted straight after StartCoroutine, with no wait in between.
        Assert.Equal(9, manager.gameData.totalCoins);
        manager.LoadLocalMethod();
        Assert.Equal(9, manager.gameData.totalCoins);
    }
}
