using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


/* ENEMIES
*
* This script controls individual enemies on the battlefid. Enemy attributes sit on this script for ease of use.
*
* The enemy turn begins when the wait bar becomes full. The Move function will be called at this point and will compute
* what skill the enemy performs.
*
* The skills that the enemies will choose is currently pretty random. At the start of every turn for each enemy, the enemy will
* update its skill list based on its current health.
*
* The skill selection mechanism: 
*   1. Enemy will go through the skill list, each skill being assigned a number based on the index in the list and the skill's
*       priority level. This number is only used for skill selection.
*       Example: priority level of the skill is 3 and index is 0. Range for the skill is 1-3.
*                priority level of the skill is 2 and index is 2. Range is 5-6.
*   2. Enemy will go through the skill list once more, calculating the total range that has been created from all the skills based
*       on their priority.
*   3. Enemy generates a number between 1 and the total range. It sees which skill range this number falls within and uses that skill.
*       Example: Total range is 9. Two skills: Skill 1 had a range of 1-3, skill 2 had a range of 4-9. Enemy randomly picks a number
*                between 1-9. If the number is 8, the enemy will perform skill 2.
*/

public class Enemy : MonoBehaviour
{
    [Header ("Stats")]
    public float currentHealth;
    public float maxHealth;
    public float Speed;
    public float Damage;
    public float CritChance;
    public float waitTimer;
    public float minWaitTime;
    public float currentWaitTime;
    public float experiencePoints;
    public GameObject SkillsGroup; //SkillsGroup is a group that contains all skill scripts an enemy has

    [Header ("Skills")]
    public List<SkillPrefab> SkillsList= new List<SkillPrefab>(); //Skill list. This is the skills the enemy has
    public List<GameObject> SkillSelectionGroups = new List<GameObject>(); //groups of skill scripts, one group for each health phase
    public List<EnemySkillSelection> SkillSelectionList = new List<EnemySkillSelection>(); //based on random number range
    public List<int> StateThresholds = new List<int>(); //enemy health thresholds (in percent) for the different skill sets

    [Header ("UI")]
    public Slider HealthBar;
    public Slider WaitTimeBar;
    public Text enemyDamageText; //damage text that spawns on enemy
    public GameObject AttackBuffImage; //a buff image prefab that can instantiate if enemy attack buff skill is used
    public GameObject DefendBuffImage; //defense buff image prefab that can instantiate if enemy defend skill is used
    public GameObject BuffIconsHolder; //holds all instantiated buffs (both positive and negative)
    public List<BuffListEnemy> BuffList = new List<BuffListEnemy>(); //Buff list. This is the buffs the enemy has
    public List<BuffListEnemy> BuffsToRemove = new List<BuffListEnemy>(); //a list of buffs that will be removed at the start of enemy turn due to buffDuration reaching 0
    public Button enemyButton; //button object on the enemy (invisible button behind enemy sprite)

    public AudioClip hitSound;
    public AudioClip critSound;
    public AudioClip blockSound;
    public AudioSource soundPlayer;

    public Animator enemyAnimator;
    public Animator cameraAnimator; //all animations that have to do with camera shake
    
    [Header ("Other")]
    public BattleManager BattleManagerScript;
    public bool Defending; //if enemy is defending or not
    string currentState; 

    //Events
    public UnityEvent OnDamageTaken; //event that notifies all listeners that enemy has received damage
    public DamageDealtEvent OnDamageDealt; //event that notifies all listeners that enemy has dealt damage


    //Bar animation variables
    public bool barFilling;
    public float fillRate;
    public float amountToFill; //amount to fill from the current bar before it stops filling

    //at start, performs calculations based on maximum health and loads the first skill set
    void Start()
    {
        BattleManagerScript = GameObject.FindGameObjectWithTag("BattleManager").GetComponent<BattleManager>();
        currentHealth = maxHealth;
        HealthBar.maxValue = maxHealth;
        HealthBar.value = currentHealth;

        waitTimer = 0;
        // The bar's maximum is minWaitTime, and the turn is ready once waitTimer reaches
        // currentWaitTime.
        WaitTimeBar.maxValue = minWaitTime;
        currentWaitTime = minWaitTime;
        WaitTimeBar.value = waitTimer;

        enemyButton = GetComponent<Button>();

        soundPlayer = GetComponent<AudioSource>();
        enemyAnimator = GetComponent<Animator>();

        cameraAnimator = GameObject.FindWithTag("MainCamera").GetComponent<Animator>(); //find camera animator


        //takes all child objects from the first skill selection group and adds to list of skill objects
        for(int i = SkillSelectionGroups[0].transform.childCount, j = 0; j < i; j++)
        {
            SkillPrefab skill = SkillSelectionGroups[0].transform.GetChild(j).GetComponent<SkillPrefab>();
            SkillsList.Add(skill);
        }
    }

    //used to animate the main wait timer bar so all bars are synced
    void Update()
    {
        if(barFilling)
        {
            // With no delay the whole fillRate is added in one frame. Otherwise it is spread over
            // BattleDelay seconds: fillRate 3 and delay 0.5 add 3 in half a second.
            if(BattleManagerScript.BattleDelay <= 0)
            {
                waitTimer = waitTimer + fillRate;
            }
            else
            {
                waitTimer = waitTimer + (fillRate*Time.deltaTime/BattleManagerScript.BattleDelay);
            }
            
            WaitTimeBar.value = waitTimer;
            if(waitTimer >= amountToFill)
            {
                // Clamping keeps a frame's overshoot from carrying into the next fill.
                waitTimer = amountToFill;
                WaitTimeBar.value = waitTimer;
                barFilling = false;
            }
        }
    }

    //called from battle manager at start and after every turn. Increments wait timer by speed each second.
    public bool UpdateWaitTimer()
    {
        // Speed is wait units per second. Once full, this keeps returning true until
        // ResetWaitTimer.
        waitTimer = waitTimer + (Time.deltaTime*Speed);
        WaitTimeBar.value = waitTimer;
        if(waitTimer >= currentWaitTime)
        {
            WaitTimeBar.value = currentWaitTime;
            WaitTimeBar.fillRect.GetComponent<Image>().color = new Color32(193, 122, 255, 255);
            return true;
        }
        return false;
    }

    public void FillWaitBar(float fastestTime)
    {
        barFilling = true;
        // Every bar advances by the same elapsed time, fastestTime. For example, fastestTime 2 and
        // Speed 3 add 6 to the current value.
        fillRate = fastestTime*Speed;
        amountToFill = fillRate + waitTimer;
    }

    public void ColorWaitBar()
    {
        WaitTimeBar.fillRect.GetComponent<Image>().color = new Color32(193, 122, 255, 255);
    }

    //resets wait timer for next round
    public void ResetWaitTimer()
    {
        waitTimer = 0;
        WaitTimeBar.value = 0;
        WaitTimeBar.fillRect.GetComponent<Image>().color = new Color32(255, 234, 0, 255);
    }

    //called from battle manager at start of turn
    public void StartTurnPrep(AudioClip startTurnSound)
    {
        soundPlayer.clip = startTurnSound;
        soundPlayer.PlayOneShot(startTurnSound);
        enemyAnimator.SetTrigger("StartTurn");
        // Buffs tick before the phase check, so an expiring Defend is cleared before this turn's
        // skill is chosen.
        checkBuffs();
        checkPhase();
    }

    //check all buffs and reduces the turn duration for whichever buff that has a duration
    public void checkBuffs()
    {
        foreach(BuffListEnemy Buff in BuffList)
        {
            Buff.buffDuration--;
            // The counter text is parsed separately from buffDuration; it must hold an integer, or
            // int.Parse throws FormatException.
            int intBuffDurationText = int.Parse(Buff.buffText.text.ToString())-1;
            Buff.buffText.text = intBuffDurationText.ToString();
            if(Buff.buffDuration <= 0) //if buff duration is 0, add to removal list
            {
                // Expired buffs are collected first, because removing from BuffList inside its
                // foreach throws InvalidOperationException.
                BuffsToRemove.Add(Buff);
            }
        }
        foreach(BuffListEnemy Buff in BuffsToRemove) //iterate through removal list and remove all expired buffs
        {
            //Checks for specific buffs and executes certain scripts if removed
            if(Buff.buffName == "Defend")
            {
                Defending = false;
            }
            Destroy(Buff.buffIcon);
            BuffList.Remove(Buff);
        }
        BuffsToRemove.Clear(); //clear removal list
    }

    public void ClearBuffs() //called if enemy dies
    {
        foreach(BuffListEnemy Buff in BuffList)
        {
            //Checks for specific buffs and executes certain scripts if removed
           if(Buff.buffName == "Defend")
            {
                Defending = false;
            }
            Destroy(Buff.buffIcon);
        }
        // Cleared after the loop for the same reason.
        BuffList.Clear();
    }

    //checks the phase (health threshold) that the enemy is at and changes skill until the next threshold is passed
    public void checkPhase()
    {
        int count = 0;
        foreach(int threshold in StateThresholds)
        {
            // Every threshold the health percent is at or below reloads the skills, so the last
            // match in list order wins. With thresholds 100 and 50, health at 40% ends on group 1.
            // A threshold without a matching group index is ignored.
            if((currentHealth/maxHealth)*100 <= threshold && SkillSelectionGroups.Count-1 >= count)
            {
                SkillsList.Clear(); //found right threshold, clears skill list and adds in new skills
                for(int i = SkillSelectionGroups[count].transform.childCount, j = 0; j < i; j++)
                {
                    SkillPrefab skill = SkillSelectionGroups[count].transform.GetChild(j).GetComponent<SkillPrefab>();
                    SkillsList.Add(skill);
                }
                // Only group index 1 turns Phase2 on; any other matching group turns it off.
                if(count == 1)
                {
                    enemyAnimator.SetBool("Phase2", true);
                }
                else
                {
                    enemyAnimator.SetBool("Phase2", false);
                }
                
            }
            count++;
        }
    }

    /* MOVE FUNCTION
    *   Chooses which skill the enemy will use by generating a random number and checking a certain range for each skill in the
    *   enemy's skill list
    */
    public void Move()
    {
        // Each skill takes Priority consecutive numbers starting at 1. Priorities 3 and 2 give the
        // ranges 1-3 and 4-5. A Priority of 0 gets an empty range and is never drawn.
        int totalRange = 1;
        foreach(SkillPrefab skill in SkillsList)
        {
            SkillSelectionList.Add(new EnemySkillSelection(skill, totalRange, totalRange+skill.Priority-1));
            totalRange = totalRange + skill.Priority;
        }

        // The integer overload of Random.Range excludes its upper bound.
        int randomNumber = UnityEngine.Random.Range(1, totalRange+1);
        

        bool movePerformed = false;
        foreach(EnemySkillSelection skillSelection in SkillSelectionList)
        {
            if(randomNumber >= skillSelection.lowestNumberSelection && randomNumber <= skillSelection.highestNumberSelection)
            {
                movePerformed = true;
                PerformMove(skillSelection.skillScript);
            }
        }
        // A draw that falls in no range uses the first skill, so SkillsList must not be empty.
        if(!movePerformed)
        {
            PerformMove(SkillsList[0]);
        }
        // The ranges are rebuilt every turn; clearing them keeps old ranges from piling up.
        SkillSelectionList.Clear();
    }

    public void PerformMove(SkillPrefab currentSkill) //if move is an attack skill or regular attack, calls attack function. If move type is defend,
    {
        if(currentSkill.isAttackSkill == true || currentSkill.isRegularAttack == true) //call defend function
        {
            Attack(currentSkill);
        }
        else if(currentSkill.isDefend == true)
        {
            Defend();
        }
    }

    /* ATTACK FUNCTION
    *   chooses a random player to attack
    */
    public void Attack(SkillPrefab currentSkill)
    {
        List<GameObject> playerSide = BattleManagerScript.PlayerSide; //all player side gameobjects in battle
        int listSize = playerSide.Count; //get length of player side objects
        // The integer range is 0 to Count-1, so PlayerSide must not be empty.
        int chosenNumber = UnityEngine.Random.Range(0, listSize); //get a random number to choose a character to attack

        Player chosenCharacterScript = playerSide[chosenNumber].GetComponent<Player>(); //attack script of the chosen character
        chosenCharacterScript.takeDamage(this, currentSkill);
        // Listeners wait for the player's AttackFinished before ending the turn.
        OnDamageDealt.Invoke(chosenCharacterScript);
    }

    /* DEFEND FUNCTION
    *   Will apply defend buff to self, halving all damage received for one turn only
    */
    public void Defend()
    {
        // Leaving "Attack" means checkState ignores clicks while the coroutine runs.
        BattleManagerScript.currentState = "Standby";
        StartCoroutine(defendComputation());
    }
    IEnumerator defendComputation()
    {
        Defending = true;
        soundPlayer.clip = blockSound;
        soundPlayer.PlayOneShot(blockSound);
        GameObject BuffIcon = Instantiate(DefendBuffImage, this.transform.position, this.transform.rotation, BuffIconsHolder.transform); //instantiate the defend buff object
        BuffIcon.GetComponentInChildren<Text>().text = "1"; //set the buff duration text to 1
        // Lasts one turn: the next StartTurnPrep counts it to 0 and clears Defending, so hits are
        // halved until then.
        BuffList.Add(new BuffListEnemy("Defend", 1, BuffIcon, BuffIcon.GetComponentInChildren<Text>())); //add buff to buff list
        BattleManagerScript.battleText.text = string.Format("{0} defends!", this.name);
        yield return new WaitForSeconds(1f); //delay for 1 second
        BattleManagerScript.EndTurn();
    }

    /* checks the state from the battle manager script
    *   if attack, performs the attack function
    */
    public void checkState()
    {
        currentState = BattleManagerScript.currentState;
        if(currentState == "Attack")
        {
            BattleManagerScript.CloseAllUI(); //closes all UI from the battle manager sript
            takeDamage(BattleManagerScript.currentTurnPlayerScript, BattleManagerScript.currentSkill);
        }
    }

    /* TAKE DAMAGE FUNCTION
    *   given a player script and attack script, calculates the damage taken on self and reduces self health
    *   If enemy is defending, damage is halved
    *   If enemy hp lower than 0, it is set to 0
    */
    private void takeDamage(Player playerScript, SkillPrefab attackScript)
    {
        // Moving to "Standby" stops another click from starting a second damage coroutine.
        BattleManagerScript.currentState = "Standby";
        StartCoroutine(damageComputation(playerScript, attackScript));
    }
    IEnumerator damageComputation(Player playerScript, SkillPrefab attackScript)
    {
        //Compute damage taken from player damage multiplied by the skill damage multiplier.
        float damageTaken = playerScript.Damage * attackScript.DamageMultiplier;
        float critChance = playerScript.CritChance + attackScript.CritChance;
        // The draw is 0 to 99 and crits when at or below critChance. A crit chance of 30 crits on
        // draws 0 through 30.
        int critGenerator = UnityEngine.Random.Range(0,100);
        bool isCrit = false;
        if(critGenerator <= critChance)
        {
            damageTaken = damageTaken * attackScript.CritDamageMultiplier;
            isCrit = true;
        }
        // Crit is applied before halving and flooring happens last. Damage 11 with multiplier 1.5
        // gives 16.5, defending makes 8.25, and floored that is 8.
        if(Defending) //Halve damage taken if defending
        {
            damageTaken = damageTaken/2;
        }
        damageTaken = Mathf.Floor(damageTaken);
        enemyDamageText.text = damageTaken.ToString();

        if(isCrit)
        {
            soundPlayer.clip = hitSound;
            soundPlayer.PlayOneShot(hitSound);
            enemyAnimator.SetTrigger("ShakeCritStart");

            yield return new WaitForSeconds(0.7f);

            soundPlayer.clip = critSound;
            soundPlayer.PlayOneShot(critSound);
            enemyAnimator.SetTrigger("ShakeHorizontalCrit");
            cameraAnimator.SetTrigger("CameraShake");
        }
        else
        {
            soundPlayer.clip = hitSound;
            soundPlayer.PlayOneShot(hitSound);
            enemyAnimator.SetTrigger("ShakeHorizontal");
        }

        if(isCrit)
        {
            BattleManagerScript.battleText.text = string.Format("{0} crits {1} for {2} damage!", BattleManagerScript.currentTurn.name, this.name, damageTaken).ToUpper();
        }
        else
        {
            BattleManagerScript.battleText.text = string.Format("{0} hits {1} for {2} damage!", BattleManagerScript.currentTurn.name, this.name, damageTaken);
        }
        currentHealth = currentHealth - damageTaken;
        if(currentHealth < 0)
        {
            currentHealth = 0;
        }
        HealthBar.value = currentHealth;

        // The player's mana is charged here, after the hit lands, not when the skill is chosen.
        playerScript.currentMana = playerScript.currentMana - attackScript.ManaCost;
        playerScript.ManaBar.value = playerScript.currentMana;
        playerScript.manaText.text = string.Format("{0}/{1}", playerScript.currentMana, playerScript.maxMana);
        // Rechecked now, so a threshold crossed by this hit changes the skills before this enemy's
        // next turn.
        checkPhase();
        yield return new WaitForSeconds(1f);
        // Listeners such as BlackSpriteEnemyBehavior end the turn from this event.
        OnDamageTaken.Invoke();
    }
    public void Death()
    {
        // Disabling the button keeps a dead enemy from being targeted.
        enemyButton.interactable = false;
        ClearBuffs();
        ResetWaitTimer();
        enemyAnimator.SetTrigger("Death");
    }
}
