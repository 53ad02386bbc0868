using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class EnemyStartBattle : MonoBehaviour
{
    public string battleSceneName;
    public GameObject fadeInObject;
    public GameData gameData;
    // Start is called before the first frame update
    void Start()
    {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnTriggerEnter2D(Collider2D entity) //Checks if collision with enemy is player. Runs StartBattle coroutine to play fade in
    {                                                           //animation and then load battle scene
        if(entity.gameObject.tag == "Player")
        {
            // Input is disabled so the player cannot move during the fade or trigger a second
            // transition.
            GameObject.FindWithTag("Player").GetComponent<PlayerInput>().enabled = false;
            StartCoroutine(StartBattle());
        }
    }
    IEnumerator StartBattle()
    {
        // GameData survives the scene load, so this scene name stays available from the battle
        // scene.
        gameData.SceneToLoad = SceneManager.GetActiveScene().name;

        fadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        // The fade gets one second before the battle scene starts loading.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadSceneAsync(battleSceneName);
    }
}
