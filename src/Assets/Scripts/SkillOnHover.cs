/*
 * Hovering over a skill button forwards to its SkillPrefab, which has the battle manager rewrite
 * the skill description text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillOnHover : MonoBehaviour, IPointerEnterHandler
{
    public SkillPrefab owner;

    private void Start()
    {
        owner = GetComponent<SkillPrefab>();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        owner.ChangeSkillText();
    }
}
