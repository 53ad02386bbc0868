/*
 * Starts a new game when the attached button is clicked. It writes the Inspector-set starting
 * level, level cap, thresholds, experience, position and scene into the shared GameData object,
 * then fades to black and loads the starting scene after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{

    public int startingLevel;
    public int startingLevelCap;
    public float startingExperiencePoints;
    public float startingPreviousLevelThreshold;
    public float startingCurrentLevelThreshold;
    public Vector3 startingPosition;
    public string startingScene;
    public GameData gameData;
    public GameObject fadeInObject;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(StartNewGame);
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
    }

    public void StartNewGame()
    {
        gameData.Level = startingLevel;
        gameData.LevelCap = startingLevelCap;
        gameData.previousLevelThreshold = startingPreviousLevelThreshold;
        gameData.currentLevelThreshold = startingCurrentLevelThreshold;
        gameData.ExperiencePoints = startingExperiencePoints;
        gameData.ScenePosition = startingPosition;
        // The battle manager returns to SceneToLoad after a win or a game over, and falls back to
        // Overworld1 when it is empty.
        gameData.SceneToLoad = startingScene;

        StartCoroutine(StartNewScene());
    }

    IEnumerator StartNewScene()
    {
        fadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync(startingScene);
    }
}
