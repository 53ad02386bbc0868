/*
 * Plays a hover sound from the button's own audio source when the pointer enters an interactable
 * button. On click, it asks the battle manager's CheckButtonSound whether the click is allowed,
 * then plays a success or failure clip through the shared audio source tagged UniversalSounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonSounds : MonoBehaviour, IPointerEnterHandler
{

    public Button buttonToHover;
    public AudioClip hoverSoundEffect;
    public AudioClip clickSoundEffect;
    public AudioClip clickFailSoundEffect;

    public AudioSource soundPlayer;
    public AudioSource universalSoundPlayer;

    public void Start()
    {
        buttonToHover = GetComponent<Button>();
        soundPlayer = GetComponent<AudioSource>();
        buttonToHover.onClick.AddListener(playSound);

        universalSoundPlayer = GameObject.FindGameObjectWithTag("UniversalSounds").GetComponent<AudioSource>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonToHover.interactable)
        {
            soundPlayer.clip = hoverSoundEffect;
            soundPlayer.PlayOneShot(hoverSoundEffect);
        }
    }

    public void playSound()
    {
        // The battle manager is looked up by tag on each click. For a skill button the current
        // player lacks mana for, CheckButtonSound returns false and also shows a message.
        if (GameObject.FindWithTag("BattleManager").GetComponent<BattleManager>().CheckButtonSound(this.gameObject))
        {
            universalSoundPlayer.clip = clickSoundEffect;
            universalSoundPlayer.PlayOneShot(clickSoundEffect);
        } else
        {
            universalSoundPlayer.clip = clickFailSoundEffect;
            universalSoundPlayer.PlayOneShot(clickFailSoundEffect);
        }
    }
}
