/*
 * When the scene starts, puts the player at the position stored in the persistent GameData and
 * disables its movement script. It then starts the fade object moving and re-enables movement
 * after 0.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverworldSceneStart : MonoBehaviour
{
    public GameObject blackFadeOutObject;
    public GameObject player;
    public PlayerOverworldInput playerInput;
    public GameData gameData;
    // Start is called before the first frame update
    void Start()
    {
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        player = GameObject.FindGameObjectWithTag("Player");
        playerInput=player.GetComponent<PlayerOverworldInput>();
        player.transform.position=gameData.ScenePosition;
        // While this script is disabled, its FixedUpdate does not set the Rigidbody2D velocity.
        playerInput.enabled = false;
        StartCoroutine(OverworldSetup());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator OverworldSetup()
    {
        blackFadeOutObject.SetActive(true);
        blackFadeOutObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(.3f);
        playerInput.enabled = true;
    }
}
