using UnityEngine;
using System.IO;

public static class SaveSystem
{
    public static void SaveData(GameData gameDataScript) //takes game data from game data script to save
    {
        // Save and load must build the same path. Each save replaces the whole file with one JSON
        // object.
        string path = Application.persistentDataPath + "/gameData.txt";

        GameDataSave saveObject = new GameDataSave(gameDataScript);

        File.WriteAllText(path, JsonUtility.ToJson(saveObject));
    }

    public static GameDataSave LoadData() //take saved data and returns save object
    {
        string path = Application.persistentDataPath + "/gameData.txt";
        if(File.Exists(path))
        {
            GameDataSave saveObject = JsonUtility.FromJson<GameDataSave>(File.ReadAllText(path));

            return saveObject;
        }
        else
        {
            Debug.LogError("Save File not found in " + path);
            // Returns null when no save exists, so callers must check before reading fields.
            return null;
        }
    }
}
