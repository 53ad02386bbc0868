/*
 * Handles the pause menu's buttons. Resuming clears the player's pause flag and restores time.
 * Saving first stores the player's position and the active scene name in the shared GameData, then
 * writes it out. Quitting fades to black before loading the title scene. Start finds GameData and
 * the player by tag, so both must be present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class PauseMenu : MonoBehaviour
{
    public PlayerOverworldInput player;
    public GameObject fadeInObject;
    public GameData gameData;
    // Start is called before the first frame update
    void Start()
    {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerOverworldInput>();
    }
    public void ContinueGame()
    {
        // Clearing the flag lets the next pause press open the menu instead of taking the unpause
        // branch.
        player.isPaused=false;
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }
    public void SaveGame()
    {
        gameData.ScenePosition=GameObject.FindWithTag("Player").transform.position;
        gameData.SceneToLoad=SceneManager.GetActiveScene().name;
        SaveSystem.SaveData(gameData);
    }
    public void StartQuitGame()
    {
        StartCoroutine(QuitToMenu());
    }
    IEnumerator QuitToMenu()
    {
        // WaitForSeconds uses scaled time, so it would never finish while the pause holds the time
        // scale at zero.
        Time.timeScale = 1;
        GameObject.FindWithTag("Player").GetComponent<PlayerInput>().enabled = false;
        fadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync("TitleScreen");
    }
}
