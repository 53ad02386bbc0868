/*
 * Shows an image while the pointer is over its button and hides it on exit, but only while that
 * button is interactable. Update also hides the image on every frame the button is not
 * interactable, so a button disabled mid-hover does not leave it showing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowImageOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Image imageOnHover;
    public Button buttonToHover;

    public void Start()
    {
        // The button is found from the image's own parents, not from this object.
        buttonToHover = imageOnHover.GetComponentInParent<Button>();
    }

    public void Update()
    {
        if (buttonToHover.interactable == false)
        {
            imageOnHover.gameObject.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        //makes sure that you cannot hover over uninteractible buttons
        if (buttonToHover.interactable)
        {
            imageOnHover.gameObject.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (buttonToHover.interactable)
        {
            imageOnHover.gameObject.SetActive(false);
        }
    }
}
