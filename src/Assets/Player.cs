/*
 * A Unity component that holds one party member's combat stats, UI bars, sounds and buffs during a
 * turn-based battle run by a BattleManager it finds by tag. Start resolves its collaborators and
 * calls CheckStats, which scales the base stats by the GameData level and resets every bar. The
 * wait bar advances either frame by frame through UpdateWaitTimer or as an animated jump set up by
 * FillWaitBar and played out in Update. Incoming actions set the manager's currentState to
 * "Standby", then run coroutines that show battle text and play sounds, and after a one-second
 * wait either set AttackFinished or call the manager's EndTurn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    /// <summary>
    /// CheckStats scales these base values by level to produce the Stats fields below; this class
    /// never changes them.
    /// </summary>
    [Header("BaseStats")]
    public float BaseDamage;
    public float BaseCritChance;
    public float BaseMaxHealth;
    public float BaseMaxMana;
    public float BaseManaRegen;
    public float BaseSpeed;
    [Header("Stats")]
    public float Damage;
    public float CritChance;
    public float currentHealth;
    public float maxHealth;
    public float currentMana;
    public float manaRegen;
    public float maxMana;
    /// <summary>
    /// waitTimer counts up toward currentWaitTime. minWaitTime sets both that target and the wait
    /// bar's maximum.
    /// </summary>
    public float waitTimer;
    public float minWaitTime;
    public float currentWaitTime;
    public float Speed;

    [Header("UI")]
    public Text healthText;
    public Text manaText;
    public Slider HealthBar;
    public Slider ManaBar;
    public Slider WaitTimeBar;
    public Text damageText;
    /// <summary>
    /// Each entry pairs a source SkillPrefab with a remaining duration, an icon object and the
    /// icon's counter Text. BuffsToRemove is filled during a foreach and drained afterwards,
    /// because a List cannot be changed while it is being enumerated.
    /// </summary>
    public List<BuffList> BuffList = new List<BuffList>();
    public List<BuffList> BuffsToRemove = new List<BuffList>();
    public GameObject AttackBuffImage;
    public GameObject AutoReviveBuffImage;
    public GameObject DefendBuffImage;
    public GameObject BuffIconsHolder;

    [Header("Sound")]
    public AudioClip hitSound;
    public AudioClip healSound;
    public AudioClip blockSound;
    public AudioClip critSound;
    public AudioClip reviveSound;
    public AudioClip attackBuffSound;
    public AudioSource soundPlayer;

    [Header("Other")]
    public BattleManager BattleManagerScript;
    public bool Defending;
    public Animator playerAnimator;
    public Animator cameraAnimator;
    public GameObject SkillsGroup;
    /// <summary>
    /// Set to false when takeDamage or selfDamage starts, and back to true only after its
    /// coroutine's final one-second wait.
    /// </summary>
    public bool AttackFinished;

    public GameData gameData;
    /// <summary>
    /// FillWaitBar sets these three fields and Update uses them to animate the fill.
    /// </summary>
    public bool barFilling;
    public float amountToFill = 0;
    public float fillRate;

    private void Start()
    {
        // Objects tagged BattleManager, MainCamera and GameData must exist in the scene, and
        // gameData must be assigned before CheckStats reads the level.
        BattleManagerScript = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
        playerAnimator = GetComponent<Animator>();
        cameraAnimator = GameObject.FindWithTag("MainCamera").GetComponent<Animator>();
        soundPlayer = GetComponent<AudioSource>();
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();
        CheckStats();
    }

    private void Update()
    {
        // While barFilling, each frame adds fillRate spread over BattleDelay seconds. For example,
        // fillRate 6 with BattleDelay 2 adds 3 per second. A BattleDelay of 0 or less adds the
        // whole fillRate in a single frame.
        if (barFilling) {
            if (BattleManagerScript.BattleDelay <= 0) {
                waitTimer += fillRate;
            }
            else {
                waitTimer += fillRate * Time.deltaTime / BattleManagerScript.BattleDelay;
            }
            this.WaitTimeBar.value = waitTimer;
            // Clamps to the target, stops filling and clears amountToFill.
            if (this.waitTimer >= this.amountToFill) {
                this.waitTimer = this.amountToFill;
                this.WaitTimeBar.value = this.waitTimer;
                this.barFilling = false;
                this.amountToFill = 0;
            }
        }
    }

    //stat functions
    public void CheckStats() {
        // Worked example at level 5: BaseDamage 10 gives floor(10*1.1^5 = 16.1) = 16. BaseMaxMana
        // 20 gives 25. BaseManaRegen 2 gives floor(4.5) = 4. BaseSpeed 100 gives floor(100*1.01^5
        // = 105.1) = 105.
        float level = this.gameData.Level;
        this.Damage = Mathf.Floor(this.BaseDamage * Mathf.Pow(1.1f, level));
        this.CritChance = this.BaseCritChance;
        this.maxHealth = Mathf.Floor(this.BaseMaxHealth * Mathf.Pow(1.1f, level));
        this.maxMana = Mathf.Floor(this.BaseMaxMana + (1 * level));
        this.manaRegen = Mathf.Floor(this.BaseManaRegen + (.5f * level));
        this.Speed = Mathf.Floor(this.BaseSpeed * Mathf.Pow(1.01f, level));
        // This also refills health, empties mana and zeroes the wait timer, so calling it
        // mid-battle discards all progress.
        this.currentHealth = this.maxHealth;
        this.HealthBar.maxValue = this.maxHealth;
        this.HealthBar.value = this.currentHealth;
        this.currentMana = 0;
        this.ManaBar.maxValue = this.maxMana;
        this.ManaBar.value = this.currentMana;
        this.waitTimer = 0;
        this.WaitTimeBar.maxValue = this.minWaitTime;
        this.currentWaitTime = this.minWaitTime;
        this.WaitTimeBar.value = this.waitTimer;
        this.healthText.text = string.Format("{0}/{1}", this.currentHealth, this.maxHealth);
        this.manaText.text = string.Format("{0}/{1}", this.currentMana, this.maxMana);
    }

    //wait timer functions
    public bool UpdateWaitTimer()
    {
        // Speed sets progress per second: Speed 105 against a currentWaitTime of 100 is ready
        // after about 0.95 s. Once ready it returns true on every call until ResetWaitTimer runs.
        // Only the displayed value is clamped; waitTimer itself keeps growing.
        waitTimer += Time.deltaTime * Speed;
        WaitTimeBar.value = waitTimer;
        if (waitTimer >= currentWaitTime) {
            WaitTimeBar.fillRect.GetComponent<Image>().color = new Color32(193, 122, 255, 255);
            WaitTimeBar.value = currentWaitTime;
            return true;
        }
        return false; //turn not ready
    }

    public void FillWaitBar(float fastestTime)
    {
        this.barFilling = true;
        // Example: fastestTime 0.5, Speed 100 and waitTimer 20 give a fillRate of 50 and an
        // amountToFill of 70, which Update then animates toward.
        this.fillRate = fastestTime * this.Speed;
        this.amountToFill = this.fillRate + this.waitTimer;
    }

    public void ColorWaitBar()
    {
        this.WaitTimeBar.fillRect.GetComponent<Image>().color = new Color32(193, 122, 255, 255);
    }

    public void ResetWaitTimer()
    {
        waitTimer = 0;
        WaitTimeBar.value = 0;
        // Yellow marks a bar that is not ready. The purple set in UpdateWaitTimer and ColorWaitBar
        // marks a ready turn.
        WaitTimeBar.fillRect.GetComponent<Image>().color = new Color32(255, 234, 0, 255);
    }

    public void checkState() {
        // Dispatches on the manager's state. Support applies only to players that are not in
        // DeadPlayers. Revive goes to CheckReviveStatus for living and dead players alike, and
        // that method chooses between an auto-revive buff and a real revive.
        string state = this.BattleManagerScript.currentState;
        int deadPlayerIndex = this.BattleManagerScript.DeadPlayers.IndexOf(this.gameObject);
        //support actions
        if (state == "Support" && deadPlayerIndex < 0) {
            this.BattleManagerScript.CloseAllUI();
            this.ApplySupport(this.BattleManagerScript.currentSkill, this.BattleManagerScript.currentTurn, this.BattleManagerScript.currentTurnPlayerScript, this.BattleManagerScript.battleText);
        }
        //revive actions
        else if (state == "Revive") {
            this.BattleManagerScript.CloseAllUI();
            this.CheckReviveStatus(this.BattleManagerScript.currentSkill, this.BattleManagerScript.currentTurn, this.BattleManagerScript.currentTurnPlayerScript, this.BattleManagerScript.battleText);
        }
    }

    //turn functions
    public void StartTurnPrep(AudioClip startTurnSound)
    {
        this.soundPlayer.clip = startTurnSound;
        this.soundPlayer.PlayOneShot(startTurnSound);
        this.playerAnimator.SetTrigger("StartTurn");
        // Buffs tick down at the start of this player's turn, before mana regenerates.
        this.checkBuffs();
        this.updateMana();
    }

    public void checkBuffs() {
        foreach (BuffList buff in this.BuffList) {
            // Two counters are decremented separately: buffDuration and the number shown in the
            // icon text. The text is parsed with int.Parse, so it must hold an integer string or
            // the call throws.
            buff.buffDuration--;
            int currentDuration = int.Parse(buff.buffText.text.ToString()) - 1;
            buff.buffText.text = currentDuration.ToString();
            if (buff.buffDuration <= 0) {
                this.BuffsToRemove.Add(buff);
            }
        }
        // Removing an attack buff divides by the same factor AttackBuff multiplied by. For
        // example, a 150 percent buff turns 16 into 24, and dividing by 1.5 brings it back to 16.
        foreach (BuffList remove in this.BuffsToRemove) {
            if (remove.buffScript.isAttackBuff) {
                this.Damage /= (remove.buffScript.damageBuffPercent / 100f);
            }
            if (remove.buffScript.isDefend) {
                this.Defending = false;
            }
            Destroy(remove.buffIcon);
            this.BuffList.Remove(remove);
        }
        this.BuffsToRemove.Clear();
    }

    /// <summary>
    /// Undoes every buff at once, whatever its remaining duration, and destroys each icon. Death
    /// calls this together with ResetWaitTimer.
    /// </summary>
    public void ClearBuffs() {
        foreach (BuffList buff in this.BuffList) {
            if (buff.buffScript.isAttackBuff) {
                this.Damage /= (buff.buffScript.damageBuffPercent / 100f);
            }
            if (buff.buffScript.isDefend) {
                this.Defending = false;
            }
            Destroy(buff.buffIcon);
        }
        this.BuffList.Clear();

    }
    
    public void Death() {
        this.ClearBuffs();
        this.ResetWaitTimer();
    }
    
    public void updateMana()
    {
        // Mana is capped at maxMana: 23 plus a regen of 4 with a max of 25 gives 25.
        currentMana += manaRegen;
        if (currentMana > maxMana) {
            currentMana = maxMana;
        }
        manaText.text = string.Format("{0}/{1}", currentMana, maxMana);
        ManaBar.value = currentMana;
    }

    //damage and healing
    public void takeDamage(Enemy enemyScript, SkillPrefab currentSkill)
    {
        // The flag and the state are set before the coroutine starts, so AttackFinished stays
        // false for the coroutine's whole run.
        this.AttackFinished = false;
        this.BattleManagerScript.currentState = "Standby";
        StartCoroutine(takeDamageText(enemyScript, currentSkill));
    }
    
    IEnumerator takeDamageText(Enemy enemyScript, SkillPrefab currentSkill)
    {
        float damageTaken = enemyScript.Damage * currentSkill.DamageMultiplier;
        float critCheck = enemyScript.CritChance + currentSkill.CritChance;
        // Random.Range with int arguments returns 0 to 99. With the <= test, a critCheck of 10
        // crits on 11 of the 100 rolls, and a critCheck of 0 still crits on a roll of 0.
        int diceRoll = Random.Range(0, 100);
        bool isCrit = false;
        if (diceRoll <= critCheck) {
            damageTaken *= currentSkill.CritDamageMultiplier;
            isCrit = true;
        }
        if (this.Defending) {
            // Defending halves the damage after the crit multiplier, and the result is then
            // floored. For example, Damage 16 times a multiplier of 1.5 is 24, a crit multiplier
            // of 2 makes it 48, and defending brings it to 24.
            damageTaken /= 2;
        }
        damageTaken = Mathf.Floor(damageTaken);
        this.damageText.text = damageTaken.ToString();
        if (isCrit) {
            this.soundPlayer.clip = hitSound;
            this.soundPlayer.PlayOneShot(hitSound);
            this.playerAnimator.SetTrigger("ShakeCritStart");
            // A crit waits 0.7 s between the hit sound and the crit sound, so a crit takes about
            // 1.7 s before AttackFinished, against 1 s for a normal hit.
            yield return new WaitForSeconds(.7f);
            this.soundPlayer.clip = critSound;
            this.soundPlayer.PlayOneShot(this.critSound);
            this.playerAnimator.SetTrigger("ShakeHorizontalCrit");
            this.cameraAnimator.SetTrigger("CameraShake");
        }
        else {
            this.soundPlayer.clip = hitSound;
            this.soundPlayer.PlayOneShot(hitSound);
            this.playerAnimator.SetTrigger("ShakeHorizontal");
        }
        if (isCrit) {
            // ToUpper capitalises the whole crit message, including both names.
            this.BattleManagerScript.battleText.text = string.Format("{0} crits {1} for {2} damage!", this.BattleManagerScript.currentTurn.name, this.name, damageTaken).ToUpper();
        }
        else {
            this.BattleManagerScript.battleText.text = string.Format("{0} hits {1} for {2} damage!", this.BattleManagerScript.currentTurn.name, this.name, damageTaken);
        }
        this.currentHealth -= damageTaken;
        if (currentHealth < 0)
        {
            currentHealth = 0;
        }
        healthText.text = string.Format("{0}/{1}", currentHealth, maxHealth);
        HealthBar.value = currentHealth;
        yield return new WaitForSeconds(1);
        this.AttackFinished = true;
    }

    public void selfDamage(SkillPrefab currentSkill)
    {
        this.AttackFinished = false;
        this.BattleManagerScript.currentState = "Standby";
        StartCoroutine(selfDamageText(currentSkill));
    }

    IEnumerator selfDamageText(SkillPrefab currentSkill)
    {
        // The loss is a floored percentage of maxHealth: 10 percent of 163 is 16.3, which becomes
        // 16. Health stops at 0 here, and this method does nothing else about reaching 0.
        this.currentHealth -= Mathf.Floor((currentSkill.selfDamagePercentage / 100f) * this.maxHealth);
        if (currentHealth < 0)
        {
            this.currentHealth = 0;
        }
        this.damageText.text = Mathf.Floor((currentSkill.selfDamagePercentage / 100f) * this.maxHealth).ToString();
        this.healthText.text = string.Format("{0}/{1}", this.currentHealth, this.maxHealth);
        this.HealthBar.value = currentHealth;
        this.BattleManagerScript.battleText.text = string.Format("{0} damages themselves for {1}% of their HP!", this.name, currentSkill.selfDamagePercentage);
        this.playerAnimator.SetTrigger("ShakeHorizontal");
        this.soundPlayer.clip = hitSound;
        this.soundPlayer.PlayOneShot(hitSound);
        yield return new WaitForSeconds(1);
        this.AttackFinished = true;
    }

    //defend
    public void Defend(SkillPrefab currentSkill)
    {
        // Unlike takeDamage, this leaves AttackFinished untouched and ends the turn itself through
        // EndTurn.
        this.BattleManagerScript.currentState = "Standby";
        StartCoroutine(startDefend(currentSkill));
    }

    IEnumerator startDefend(SkillPrefab currentSkill)
    {
        // Defending stays true until a defend entry expires in checkBuffs or ClearBuffs runs.
        this.Defending = true;
        GameObject defendbuff = Instantiate(DefendBuffImage, transform.position, transform.rotation, this.BuffIconsHolder.transform);
        defendbuff.GetComponentInChildren<Text>().text = currentSkill.buffDuration.ToString();
        this.BuffList.Add(new BuffList(currentSkill, currentSkill.buffDuration, defendbuff, defendbuff.GetComponentInChildren<Text>()));
        this.soundPlayer.clip = blockSound;
        this.soundPlayer.PlayOneShot(blockSound);
        this.BattleManagerScript.battleText.text = string.Format("{0} defends!", this.name);
        yield return new WaitForSeconds(1);
        this.BattleManagerScript.EndTurn();
    }

    //healing and support
    public void ApplySupport(SkillPrefab currentSkill, GameObject currentTurn, Player playerScript, Text battleText)
    {
        this.BattleManagerScript.currentState = "Standby";
        if (currentSkill.isHeal) {
            // Heals a floored percentage of this player's maxHealth, capped at maxHealth. The mana
            // cost is charged to the caster (playerScript) inside HealthText, not to the healed
            // player.
            this.currentHealth += Mathf.Floor(currentSkill.HealPercent / 100f * this.maxHealth);
            if (this.currentHealth > this.maxHealth) {
                this.currentHealth = this.maxHealth;
            }
            this.HealthBar.value = this.currentHealth;
            this.healthText.text = string.Format("{0}/{1}", this.currentHealth, this.maxHealth);
            bool healSelf = false;
            if (currentTurn == this.gameObject) {
                healSelf = true;
            }
            StartCoroutine(HealthText(healSelf, currentTurn, currentSkill, battleText, playerScript));
        }
        if (currentSkill.isAttackBuff) {
            StartCoroutine(AttackBuff(currentSkill, currentTurn, battleText, playerScript));
        }
    }

    IEnumerator HealthText(bool healSelf, GameObject currentTurn, SkillPrefab currentSkill, Text battleText, Player playerScript)
    {
        if (healSelf) {
            battleText.text = string.Format("{0} healed themselves for {1}% of their HP!", currentTurn.name, currentSkill.HealPercent);
        }
        else {
            battleText.text = string.Format("{0} healed {1} for {2}% of their HP!", currentTurn.name, this.name, currentSkill.HealPercent);
        }
        playerScript.currentMana -= currentSkill.ManaCost;
        playerScript.manaText.text = string.Format("{0}/{1}", playerScript.currentMana, playerScript.maxMana);
        playerScript.ManaBar.value = playerScript.currentMana;
        this.soundPlayer.clip = healSound;
        this.soundPlayer.PlayOneShot(healSound);
        yield return new WaitForSeconds(1);
        this.BattleManagerScript.EndTurn();
    }

    IEnumerator AttackBuff(SkillPrefab currentSkill, GameObject currentTurn, Text battleText, Player playerScript)
    {
        bool foundBuff = false;
        // An existing attack buff only gets its duration extended, and Damage is not multiplied
        // again. Otherwise damageBuffPercent is applied as a percentage factor, so 150 multiplies
        // Damage by 1.5.
        foreach (BuffList buff in this.BuffList) {
            if (buff.buffScript.isAttackBuff) {
                buff.buffDuration += currentSkill.buffDuration;
                buff.buffText.text = buff.buffDuration.ToString();
                foundBuff = true;
            }
        }
        if (!foundBuff) {
            this.Damage *= (currentSkill.damageBuffPercent / 100f);
            GameObject attackbuff = Instantiate(AttackBuffImage, transform.position, transform.rotation, this.BuffIconsHolder.transform);
            attackbuff.GetComponentInChildren<Text>().text = currentSkill.buffDuration.ToString();
            this.BuffList.Add(new BuffList(currentSkill, currentSkill.buffDuration, attackbuff, attackbuff.GetComponentInChildren<Text>()));
            battleText.text = string.Format("{0}'s damage was buffed!", this.name);
        }
        else {
            battleText.text = string.Format("{0}'s attack buff duration was increased!", this.name);
        }
        playerScript.currentMana -= currentSkill.ManaCost;
        playerScript.manaText.text = string.Format("{0}/{1}", playerScript.currentMana, playerScript.maxMana);
        playerScript.ManaBar.value = playerScript.currentMana;
        this.soundPlayer.clip = this.attackBuffSound;
        this.soundPlayer.PlayOneShot(this.attackBuffSound);
        yield return new WaitForSeconds(1);
        this.BattleManagerScript.EndTurn();
    }

    /// <summary>
    /// Every revive buff found is consumed: ApplyAutoRevive runs for each one, and its entry and
    /// icon are then removed. The return value tells whether any revive buff was found.
    /// </summary>
    public bool FindAutoRevive() {
        bool findAutoRevive = false;
        foreach (BuffList buff in this.BuffList) {
            if (buff.buffScript.isRevive) {
                findAutoRevive = true;
                this.BuffsToRemove.Add(buff);
                this.ApplyAutoRevive(buff.buffScript, this.BattleManagerScript.battleText);        
            }
        }
        if (findAutoRevive) {
            foreach (BuffList remove in this.BuffsToRemove) {
                Destroy(remove.buffIcon);
                this.BuffList.Remove(remove);
            }
            this.BuffsToRemove.Clear();
            return true;
        }
        return false;
    }

    public void CheckReviveStatus(SkillPrefab currentSkill, GameObject currentTurn, Player playerScript, Text battleText) {
        // A living target gets an auto-revive buff and a dead target is revived directly.
        // Extending an existing auto-revive keeps the larger of the two HealPercent values and
        // adds the new skill's duration.
        if (this.BattleManagerScript.DeadPlayers.IndexOf(this.gameObject) < 0) {
            this.BattleManagerScript.currentState = "Standby";
            bool foundRevive = false;
            foreach (BuffList buff in this.BuffList) {
                if (buff.buffScript.isRevive) {
                    if (currentSkill.HealPercent > buff.buffScript.HealPercent) {
                        buff.buffScript.HealPercent = currentSkill.HealPercent;
                    }
                    buff.buffDuration += currentSkill.buffDuration;
                    buff.buffText.text = buff.buffDuration.ToString();
                    foundRevive = true;
                }
            }
            if (!foundRevive) {
                GameObject revivebuff = Instantiate(AutoReviveBuffImage, transform.position, transform.rotation, this.BuffIconsHolder.transform);
                revivebuff.GetComponentInChildren<Text>().text = currentSkill.buffDuration.ToString();
                this.BuffList.Add(new BuffList(currentSkill, currentSkill.buffDuration, revivebuff, revivebuff.GetComponentInChildren<Text>()));
            }
            playerScript.currentMana -= currentSkill.ManaCost;
            playerScript.manaText.text = string.Format("{0}/{1}", playerScript.currentMana, playerScript.maxMana);
            playerScript.ManaBar.value = playerScript.currentMana;
            StartCoroutine(AutoReviveText(battleText, foundRevive));
        }
        else {
            this.ApplyRevive(currentSkill, currentTurn, playerScript, battleText);
        }
    }

    /// <summary>
    /// The sound heard is healSound, because PlayOneShot plays its argument rather than the clip
    /// assigned just before it.
    /// </summary>
    IEnumerator AutoReviveText(Text battleText, bool hasAutoRevive)
    {
        if (hasAutoRevive) {
            battleText.text = "Auto-revive duration is increased!";
        }
        else {
            battleText.text = string.Format("{0} gets an auto-revive!", this.name);
        }
        this.soundPlayer.clip = reviveSound;
        this.soundPlayer.PlayOneShot(healSound);
        yield return new WaitForSeconds(1);
        this.BattleManagerScript.EndTurn();
    }

    //revival
    public void ApplyRevive(SkillPrefab currentSkill, GameObject currentTurn, Player playerScript, Text battleText)
    {
        this.BattleManagerScript.currentState = "Standby";
        // Moves this object from DeadPlayers to PlayerSide. Health goes up by a floored percentage
        // of maxHealth with no cap: 50 percent of 163 adds 81.
        this.BattleManagerScript.DeadPlayers.Remove(this.gameObject);
        this.BattleManagerScript.PlayerSide.Add(this.gameObject);
        this.currentHealth += Mathf.Floor(currentSkill.HealPercent / 100f * this.maxHealth);
        this.HealthBar.value = this.currentHealth;
        this.healthText.text = string.Format("{0}/{1}", this.currentHealth, this.maxHealth);
        playerScript.currentMana -= currentSkill.ManaCost;
        playerScript.manaText.text = string.Format("{0}/{1}", playerScript.currentMana, playerScript.maxMana);
        playerScript.ManaBar.value = playerScript.currentMana;
        this.soundPlayer.clip = reviveSound;
        this.soundPlayer.PlayOneShot(healSound);
        StartCoroutine(ReviveText(currentSkill, battleText));
    }

    /// <summary>
    /// Works like ApplyRevive but costs no mana, and it takes HealPercent from the skill stored in
    /// the consumed buff.
    /// </summary>
    public void ApplyAutoRevive(SkillPrefab buffSkill, Text battleText)
    {
        this.BattleManagerScript.currentState = "Standby";
        this.BattleManagerScript.DeadPlayers.Remove(this.gameObject);
        this.BattleManagerScript.PlayerSide.Add(this.gameObject);
        this.currentHealth += Mathf.Floor(buffSkill.HealPercent / 100f * this.maxHealth);
        this.HealthBar.value = this.currentHealth;
        this.healthText.text = string.Format("{0}/{1}", this.currentHealth, this.maxHealth);
        this.soundPlayer.clip = reviveSound;
        this.soundPlayer.PlayOneShot(healSound);
        StartCoroutine(ReviveText(buffSkill, battleText));
    }

    IEnumerator ReviveText(SkillPrefab currentSkill, Text battleText)
    {
        // Shows the revive message and ends the turn after one second.
        battleText.text = string.Format("{0} is revived for {1}% of their HP!", this.name, currentSkill.HealPercent);
        yield return new WaitForSeconds(1);
        this.BattleManagerScript.EndTurn();
    }
}
