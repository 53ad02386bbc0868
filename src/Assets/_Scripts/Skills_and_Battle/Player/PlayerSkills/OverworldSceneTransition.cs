using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class OverworldSceneTransition : MonoBehaviour
{
    public string nextOverworldScene;
    public GameObject fadeInObject;
    public Vector3 newPosition;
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

    public void OnTriggerEnter2D(Collider2D entity) //Checks if collision is with player. Runs StartNextScene coroutine to play fade in
    {                                                           //animation and then load next overworld scene
        if(entity.gameObject.tag == "Player")
        {
            // Input is disabled so the player cannot walk on or re-enter the trigger during the
            // fade.
            GameObject.FindWithTag("Player").GetComponent<PlayerInput>().enabled = false;
            StartCoroutine(StartNextScene());
        }
    }
    IEnumerator StartNextScene()
    {
        // Stored before loading so OverworldSceneStart in the next scene places the player at
        // newPosition.
        gameData.ScenePosition = newPosition;
        fadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1f);
        // The fade gets one second before the next scene loads.
        SceneManager.LoadSceneAsync(nextOverworldScene);
    }
}
