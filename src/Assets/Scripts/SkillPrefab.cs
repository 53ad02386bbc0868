using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill's settings, plus its button. BattleManager.SelectSkill checks isDefend,
/// isRegularAttack and isAllyTargetable in that order. If none is set, it asks for an enemy target.
/// isRevive only matters together with isAllyTargetable.
/// </summary>
public class SkillPrefab : MonoBehaviour
{
    public string SkillName;

    [Header("Mana")]
    public float ManaCost;

    //A regular attack needs the User, their attack stat, its multiplier, and set its state to picking target
    [Header("Damage")]
    public bool isRegularAttack;
    public bool isAttackSkill;
    public float DamageMultiplier;
    public float CritChance;
    public float CritDamageMultiplier;

    [Header("Defense")]
    public bool isDefend;

    [Header("Targetting")]
    public bool isAllyTargetable;

    [Header("Healing")]
    //A regular heal needs the User, the target, the magic stat, its multiplier, and its state to picking target
    public bool isHeal;
    public bool isRevive;
    public float HealPercent;

    [Header("Buffing")]
    public bool isAttackBuff;
    public float damageBuffPercent;
    public int buffDuration;

    [Header("Self Damage")]
    public bool hasSelfDamage;
    public float selfDamagePercentage;

    [Header("Enemy Only")]
    public int Priority;

    [Header("UI")]
    public string Description;

    //ALl dependent objects to send/display information to and usse for checking values
    public Button SkillButton;
    public Text SkillText;

    public BattleManager BattleManagerScript;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged BattleManager in the scene.
        BattleManagerScript = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
        SkillButton = GetComponent<Button>();
        // The first child Text shows the skill's name as the button label.
        SkillText = GetComponentInChildren<Text>();
        SkillText.text = SkillName;

        SkillButton.onClick.AddListener(SelectSkill);
    }


    void SelectSkill()
    {
        BattleManagerScript.SelectSkill(this);
    }

    //Used to change the text whenever one hovers over a button
    public void ChangeSkillText()
    {
        BattleManagerScript.ChangeSkillText(this);
    }
}
