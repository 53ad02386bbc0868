/*
 * Quits the application when the attached button is clicked, first starting the black fade and
 * waiting one second so the fade can play before Application.Quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitGame : MonoBehaviour
{
    public GameObject fadeInObject;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(StartQuitGame);
    }

    public void StartQuitGame()
    {
        StartCoroutine(QuitGame());
    }

    IEnumerator QuitGame()
    {
        fadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1);
        Application.Quit();
    }
}
