/*
 * Copies the persistent GameData component into a plain serializable record that JsonUtility can
 * write and read, turning the Vector3 position into a float array in x, y, z order.
 */
using UnityEngine;

[System.Serializable]
public class GameDataSave
{
    public int Level;
    public int LevelCap;
    public float ExperiencePoints;
    public float previousLevelThreshold;
    public float currentLevelThreshold;
    public float[] ScenePosition;
    public string SceneToLoad;

    public GameDataSave(GameData gameDataScript) //gets game data variables from the game data script
    {
        Level = gameDataScript.Level;
        LevelCap = gameDataScript.LevelCap;
        ExperiencePoints = gameDataScript.ExperiencePoints;
        previousLevelThreshold = gameDataScript.previousLevelThreshold;
        currentLevelThreshold = gameDataScript.currentLevelThreshold;
        // Code restoring the position must read indices 0, 1 and 2 back as x, y and z.
        ScenePosition=new float[3];
        ScenePosition[0] = gameDataScript.ScenePosition.x;
        ScenePosition[1] = gameDataScript.ScenePosition.y;
        ScenePosition[2] = gameDataScript.ScenePosition.z;
        SceneToLoad = gameDataScript.SceneToLoad;
    }
}
