/*
 * Tests SaveSystem and GameData without playing. A GameData is saved to the test's own folder and
 * loaded back field by field. Loading with no file gives null, and ValidateLevel is checked at
 * three experience values.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void SaveThenLoadReturnsTheSameGame()
    {
        GameData gameData = new GameObject("GameData").AddComponent<GameData>();
        gameData.Level = 2;
        gameData.ExperiencePoints = 600;
        gameData.previousLevelThreshold = 500;
        gameData.currentLevelThreshold = 1250;
        gameData.ScenePosition = new Vector3(1.5f, -2, 0);
        gameData.SceneToLoad = "Overworld2";

        SaveSystem.SaveData(gameData);
        GameDataSave loaded = SaveSystem.LoadData();

        Assert.Equal(2, loaded.Level);
        Assert.Equal(600, loaded.ExperiencePoints);
        Assert.Equal(500, loaded.previousLevelThreshold);
        Assert.Equal(1250, loaded.currentLevelThreshold);
        // The loaded position comes back as a float array, not a Vector3.
        Assert.Equal(new[] { 1.5f, -2, 0 }, loaded.ScenePosition);
        Assert.Equal("Overworld2", loaded.SceneToLoad);
    }

    [Fact]
    public void LoadWithNoSaveFileReturnsNull()
    {
        Assert.Null(SaveSystem.LoadData());
    }

    /// <summary>
    /// The thresholds in these rows grow 2.5 times a level, 200, 500, 1250, 3125: 199 is still
    /// level 0, 200 reaches level 1, and 1300 falls in level 3.
    /// </summary>
    [Theory]
    [InlineData(199, 0, 0, 200)]
    [InlineData(200, 1, 200, 500)]
    [InlineData(1300, 3, 1250, 3125)]
    public void ValidateLevelFindsTheLevelAndItsThresholds(float experience, int level, float previous, float current)
    {
        GameData gameData = new GameObject("GameData").AddComponent<GameData>();
        gameData.ExperiencePoints = experience;

        gameData.ValidateLevel();

        Assert.Equal(level, gameData.Level);
        Assert.Equal(previous, gameData.previousLevelThreshold);
        Assert.Equal(current, gameData.currentLevelThreshold);
    }
}
