using UnityEngine;

public class StartTitleScreen : MonoBehaviour
{
    public GameObject blackFadeOutObject;

    //Fades Title screen with black fade in
    void Start()
    {
        // Activated first so the fade runs even if the object starts disabled in the scene.
        blackFadeOutObject.SetActive(true);
        blackFadeOutObject.GetComponent<BlackFadeIn>().FadeIn();
    }

}
