/*
 * Loads a save through SaveSystem.LoadData when the attached button is clicked and copies its
 * level, experience, thresholds, scene name and position into the shared GameData object. It then
 * fades to black and loads the saved scene after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadGame : MonoBehaviour
{

    public GameData gameData;
    public GameObject fadeInObject;
    public GameObject loadErrorText;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(LoadSaveFile);
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
    }

    public void LoadSaveFile()
    {
        GameDataSave loadData = SaveSystem.LoadData();

        // A null result shows the error text and returns before GameData is touched, so nothing is
        // partly overwritten.
        if (loadData == null)
        {
            loadErrorText.SetActive(true);
            return;
        }

        gameData.Level = loadData.Level;
        gameData.LevelCap = loadData.LevelCap;
        gameData.ExperiencePoints = loadData.ExperiencePoints;
        gameData.previousLevelThreshold = loadData.previousLevelThreshold;
        gameData.currentLevelThreshold = loadData.currentLevelThreshold;

        //When loading game, system checks the loaded level against the previous and current level threshold
        gameData.ValidateLevel();

        //Loads scene name
        gameData.SceneToLoad = loadData.SceneToLoad;

        //loads position to gameData vector3
        gameData.ScenePosition.x = loadData.ScenePosition[0];
        // The saved position is an array read in x, y, z order, so it needs at least three
        // entries.
        gameData.ScenePosition.y = loadData.ScenePosition[1];
        gameData.ScenePosition.z = loadData.ScenePosition[2];

        StartCoroutine(LoadNewScene());

    }

    IEnumerator LoadNewScene()
    {
        fadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync(gameData.SceneToLoad);
    }
}
