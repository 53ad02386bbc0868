using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Runs a turn-based battle. It picks turn order from the wait timers, switches the UI for each
/// turn, removes dead entities after each turn, and ends in game over or victory.
/// </summary>
public class BattleManager : MonoBehaviour
{
    [Header("UI")]
    public GameObject BattleUI;
    public GameObject GameOverUI;
    public GameObject YouWinUI;
    public GameObject NormalUI;
    public GameObject SkillMenuUI;
    public GameObject AttackingUI;
    public GameObject SkillAttackUI;
    public Text battleText;
    public Text skillText;

    //All audio clips for entities related to battle mechanics and default audio clips
    public AudioClip startTurnSound;
    public AudioClip deathSound;
    public AudioSource universalSoundPlayer;

    //All audio clips and audio sources for audio related to battle, start, and ending theme music
    public bool battleThemeStarted;
    public AudioClip battleThemeStart;
    public AudioClip battleTheme;
    public AudioSource musicPlayer;
    public float musicPlayerStartVolume;
    public float battleThemeFadeOutTime;
    public bool fadeOutTheme;

    public GameObject blackFadeOutObject;
    public GameObject blackFadeInObject;

    //All properties related to targetting and battle mechanics
    [Header("Current")]
    public string currentState;
    public bool waiting;
    public GameObject currentTurn;
    public Enemy currentTurnEnemyScript;
    public Player currentTurnPlayerScript;
    public SkillPrefab currentSkill;
    public float BattleDelay;

    [Header("Groups")]
    public GameObject playerGroup;
    public GameObject enemyGroup;
    public GameObject SkillHolder;


    public List<GameObject> PlayerSide = new List<GameObject>();
    public List<GameObject> EnemySide = new List<GameObject>();
    public List<GameObject> DeadPlayers = new List<GameObject>();
    public List<GameObject> DeadEnemies = new List<GameObject>();

    //All properties related to game flow
    [Header("Post Battle")]
    public Text experiencePointsText;
    public Slider experienceBar;
    public float experiencePointsToGet;
    public Text requiredExperienceText;
    public Text levelText;

    public GameData gameData;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged GameData that has a GameData component in the scene, otherwise
        // this throws.
        gameData = GameObject.FindGameObjectWithTag("GameData").GetComponent<GameData>();

        experiencePointsToGet = 0;

        //Fade out game scene and then start battle theme
        blackFadeOutObject.SetActive(true);
        blackFadeOutObject.GetComponent<BlackFadeIn>().FadeIn();

        //start battle theme
        musicPlayerStartVolume = musicPlayer.volume;
        musicPlayer.clip = battleThemeStart;
        musicPlayer.Play();
        battleThemeStarted = true;

        //sets up the enemy and player group with size and array containing respective Battle Entities
        for (int i = 0; i < enemyGroup.transform.childCount; i++)
        {
            GameObject entity = enemyGroup.transform.GetChild(i).gameObject;
            EnemySide.Add(entity);
            experiencePointsToGet += entity.GetComponent<Enemy>().experiencePoints;

        }
        for (int i = 0; i < playerGroup.transform.childCount; i++)
        {
            GameObject entity = playerGroup.transform.GetChild(i).gameObject;
            PlayerSide.Add(entity);
        }

        //closes all UI
        CloseAllUI();

        //calculates next turn
        StartCalculatingNextTurn();

        battleText.text = "Waiting ...";

    }

    // Update is called once per frame
    void Update()
    {
        // The intro clip plays once. When it stops, the looping main theme replaces it. Clearing
        // the flag makes the switch happen only once.
        if (battleThemeStarted == true && musicPlayer.isPlaying == false)
        {
            musicPlayer.clip = battleTheme;

            //start battle theme
            musicPlayer.Play();
            musicPlayer.loop = true;

            battleThemeStarted = false;
        }

        if (fadeOutTheme == true && musicPlayer.volume > 0)
        {
            // Linear fade that removes the starting volume over battleThemeFadeOutTime seconds.
            // Example: start 0.8 with a fade time of 2 lowers the volume by 0.4 per second.
            musicPlayer.volume -= musicPlayerStartVolume * Time.deltaTime / battleThemeFadeOutTime;
        }
    }
    public void StartCalculatingNextTurn()
    {
        StartCoroutine(CalculateNextTurn());
    }

    //Calculates the next turn by cycling through the party and enemy sides to check which one has the shortest wait time.
    //if it has a wait time of 0, the routine triggers the start turn module.
    //Assumes waiting
    IEnumerator CalculateNextTurn()
    {
        
        // Expects both sides to be non-empty. Start fills them, and checkDead ends the battle
        // before calling here if either side empties.
        GameObject playerTurn = null;
        float playerTurnTime = 0;
        //goes through each player to calculate remaining wait time
        foreach (GameObject player in PlayerSide)
        {
            Player playerScript = player.GetComponent<Player>();
            if (playerTurn == null)
            {
                playerTurn = player;
                // Seconds until this entity's bar is full. Example: currentWaitTime 10, waitTimer
                // 4, Speed 2 gives 3.
                playerTurnTime = (playerScript.currentWaitTime - playerScript.waitTimer)/playerScript.Speed;
            } else
            {
                float remainingWaitTime = (playerScript.currentWaitTime - playerScript.waitTimer)/playerScript.Speed;
                if  (remainingWaitTime < playerTurnTime)
                {
                    playerTurn= player;
                    playerTurnTime = remainingWaitTime;
                } else if (remainingWaitTime == playerTurnTime)
                {
                    // On a tie the higher Speed wins. If Speed is also equal, the entity earlier
                    // in the list keeps the turn.
                    if (playerScript.Speed > playerTurn.GetComponent<Player>().Speed)
                    {
                        playerTurn = player;
                        playerTurnTime = remainingWaitTime;
                    }
                }
            }
            
        }

        //Calculates fastest entity on enemy team
        GameObject enemyTurn = null;
        float enemyTurnTime = 0;
        foreach (GameObject enemy in EnemySide)
        {
            Enemy enemyScript = enemy.GetComponent<Enemy>();
            if (enemyTurn == null)
            {
                enemyTurn= enemy;
                enemyTurnTime = (enemyScript.currentWaitTime - enemyScript.waitTimer) / enemyScript.Speed;
            } else
            {
                float remainingWaitTime = (enemyScript.currentWaitTime - enemyScript.waitTimer) / enemyScript.Speed;
                if (remainingWaitTime < enemyTurnTime)
                {
                    enemyTurn = enemy;
                    enemyTurnTime = remainingWaitTime;
                }
                else if (remainingWaitTime == enemyTurnTime)
                {
                    if (enemyScript.Speed > enemyTurn.GetComponent<Enemy>().Speed)
                    {
                        enemyTurn = enemy;
                        enemyTurnTime = remainingWaitTime;
                    }
                }
            }
        }

        //Comparing entities from party and enemy side
        GameObject fastestEntity = null;
        float fastestEntityTime = 0;
        bool playerSide = false;
        // Across sides the lower time wins. On equal time the enemy goes first only if strictly
        // faster, otherwise the player does.
        if (playerTurnTime < enemyTurnTime)
        {
            fastestEntity = playerTurn;
            fastestEntityTime = playerTurnTime;
            playerSide = true;
        } else if (playerTurnTime > enemyTurnTime)
        {
            fastestEntity = enemyTurn;
            fastestEntityTime = enemyTurnTime;
            playerSide = false;
        } else if (playerTurnTime == enemyTurnTime)
        {
            if (enemyTurn.GetComponent<Enemy>().Speed > playerTurn.GetComponent<Player>().Speed)
            {
                fastestEntity = enemyTurn;
                fastestEntityTime = enemyTurnTime;
                playerSide = false;
            } else
            {
                fastestEntity= playerTurn;
                fastestEntityTime = playerTurnTime;
                playerSide= true;
            }
        }

        //Starts the fill of gauge for all players and enemies based on turn Time for fastest entity
        foreach (GameObject player in PlayerSide)
        {
            player.GetComponent<Player>().FillWaitBar(fastestEntityTime);
        }
        foreach (GameObject enemy in EnemySide)
        {
            enemy.GetComponent<Enemy>().FillWaitBar(fastestEntityTime);
        }


        //Starts the turn based on whether its a player or an enemy. Waits until entity wait time fill is complete before startign turn
        if (playerSide)
        {
            //Deactivates all movement, waits until it is done
            yield return new WaitUntil (()=> fastestEntity.GetComponent<Player>().barFilling == false);

            fastestEntity.GetComponent<Player>().ColorWaitBar();

            //Starts the fastest entity's turn
            StartTurn(fastestEntity);
        } else
        {
            //Deactivates all movement, waits until it is done
            yield return new WaitUntil(() => fastestEntity.GetComponent<Enemy>().barFilling == false);

            fastestEntity.GetComponent<Enemy>().ColorWaitBar();
            //Starts the fastest entity's turn
            StartTurn(fastestEntity);
        }

    }

    public void StartTurn(GameObject entity)
    {
        currentTurn = entity;
        // Side membership decides whether the player UI opens or the enemy acts. An entity on
        // neither side gets no turn.
        if (PlayerSide.Contains(currentTurn))
        {
            //Gets the current turn player script
            currentTurnPlayerScript = currentTurn.GetComponent<Player>();
            currentTurnPlayerScript.StartTurnPrep(startTurnSound);
            
            //Sets the state to normal (player can control from this point)
            currentState = "Normal";

            //closes all skill menus
            AttackingUI.SetActive(false);
            NormalUI.SetActive(true);
            SkillMenuUI.SetActive(false);

            //Change battle text
            battleText.text = $"{currentTurn.name}'s turn";

            //clear previous skill holder's UI
            for (int i = SkillHolder.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(SkillHolder.transform.GetChild(i).gameObject);
            }

            //Load new skills onto skill holder
            GameObject skillGroup = currentTurnPlayerScript.SkillsGroup;
            for (int i = 0; i < skillGroup.transform.childCount; i++)
            {
                // Copies the current player's skill children as buttons. Each copy finds this
                // manager by tag in its own Start.
                Instantiate(skillGroup.transform.GetChild(i), SkillHolder.transform.position, SkillHolder.transform.rotation, SkillHolder.transform);
            }
        } else if (EnemySide.Contains(currentTurn))
        {
            //Starts the enemy's turn
            StartCoroutine(StartEnemyTurn(currentTurn));
        }
    }

    /// <summary>
    /// The parameter shadows the currentTurn field and is the same object passed from StartTurn.
    /// </summary>
    IEnumerator StartEnemyTurn(GameObject currentTurn)
    {
        currentTurnEnemyScript = currentTurn.GetComponent<Enemy>();

        //Set state to enemy (enemy can control from this point)
        currentState = "Enemy";

        //Change battle text
        battleText.text = $"{currentTurn.name}'s turn";

        //closes all skill menus
        AttackingUI.SetActive(false);
        NormalUI.SetActive(false);
        SkillMenuUI.SetActive(false);

        currentTurnEnemyScript.StartTurnPrep(startTurnSound);

        //little delay is needed to integrate animations and make player confused on what happens for a couple seconds at least
        yield return new WaitForSeconds(1f);

        currentTurnEnemyScript.Move();

    }

    //This module is called whenever an entity needs to end their turn (only in scope with attack/skills and not in extra actions like using items or attempting to flee).
    public void EndTurn()
    {
        currentState = "Standby";

        CloseAllUI();
        
        //resets wait time
        if (PlayerSide.Contains(currentTurn))
        {
            currentTurnPlayerScript.ResetWaitTimer();
        }
        else if (EnemySide.Contains(currentTurn))
        {
            currentTurnEnemyScript.ResetWaitTimer();
        }

        //Check is all players and enemies are alive; if they are, move on to go to the next turn; otherwise, game over or player win
        StartCoroutine(checkDead());
    }

    //Checks to see if everyone is dead in each of the parties and what the consequences will be
    IEnumerator checkDead()
    {

        //kills off the entities and removes them from battle if they do not contain any health
        List<GameObject> playersToBeRemoved = new List<GameObject>();
        foreach (GameObject player in PlayerSide)
        {
            // A player at zero health is kept on the field if FindAutoRevive returns true. The
            // DeadPlayers check prevents a second Death call.
            if (player.GetComponent<Player>().currentHealth <= 0 && DeadPlayers.IndexOf(player) < 0 && player.GetComponent<Player>().FindAutoRevive() == false)
            {
                playersToBeRemoved.Add(player);
            }
        }
        foreach (GameObject player in playersToBeRemoved)
        {
            player.GetComponent<Player>().Death();
            DeadPlayers.Add(player);
            PlayerSide.Remove(player);
            battleText.text = $"{player.name} is dead";
            universalSoundPlayer.PlayOneShot(deathSound);

            // One-second pause per death so each message can be read. Players are checked before
            // enemies, so if both sides fall in the same turn, game over takes precedence.
            yield return new WaitForSeconds(1);

            // Stops at once; any remaining deaths and all enemy checks are skipped.
            if (PlayerSide.Count <= 0)
            {
                StartCoroutine(GameOver());
                yield break;
            }
        }

        List<GameObject> enemiesToBeRemoved = new List<GameObject>();
        foreach (GameObject enemy in EnemySide)
        {
            if (enemy.GetComponent<Enemy>().currentHealth <= 0 && DeadEnemies.IndexOf(enemy) < 0)
            {
                enemiesToBeRemoved.Add(enemy);
            }
        }
        foreach (GameObject enemy in enemiesToBeRemoved)
        {
            enemy.GetComponent<Enemy>().Death();
            DeadEnemies.Add(enemy);
            EnemySide.Remove(enemy);
            battleText.text = $"{enemy.name} is dead";
            universalSoundPlayer.PlayOneShot(deathSound);

            yield return new WaitForSeconds(1);
            if (EnemySide.Count <= 0)
            {
                StartCoroutine(YouWin());
                yield break;
            }
        }

        // Reached only when both sides still have members.
        battleText.text = "Waiting ...";

        //starts next turn coroutine
        StartCalculatingNextTurn();
    }

    IEnumerator GameOver()
    {
        BattleUI.SetActive(false);
        GameOverUI.SetActive(true);

        fadeOutTheme = true;
        yield return new WaitForSeconds(1.5f);
        blackFadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1f);

        // An empty SceneToLoad falls back to the Overworld1 scene. YouWin uses the same rule.
        if (gameData.SceneToLoad == "")
        {
            SceneManager.LoadSceneAsync("Overworld1");
        }
        else
        {
            SceneManager.LoadSceneAsync(gameData.SceneToLoad);
        }
    }

    IEnumerator YouWin()
    {
        BattleUI.SetActive(false);
        YouWinUI.SetActive(true);
        fadeOutTheme = true;
        
        // GameData gets the full reward right away. The loop below only animates the count, though
        // level-ups are written to GameData during it.
        float oldExperiencePoints = gameData.ExperiencePoints;
        gameData.ExperiencePoints += experiencePointsToGet;
        float newExperiencePoints = gameData.ExperiencePoints;
        experiencePointsText.text = $"Experience Points: {oldExperiencePoints}";
        levelText.text = $"Level: {gameData.Level}";
        experienceBar.minValue = gameData.previousLevelThreshold;
        experienceBar.maxValue = gameData.currentLevelThreshold;
        experienceBar.value = oldExperiencePoints;
        float requiredExperience = gameData.currentLevelThreshold - oldExperiencePoints;
        requiredExperienceText.text = $"To Next Level: {requiredExperience}";

        //Animates picking up the experience points,
        yield return new WaitForSeconds(1.5f);
        while (oldExperiencePoints < newExperiencePoints)
        {
            // Each point waits 2/experiencePointsToGet seconds, so the whole count takes about 2
            // seconds. Example: 50 XP waits 0.04 s per point.
            yield return new WaitForSeconds(1/(experiencePointsToGet/2));
            oldExperiencePoints++;
            experienceBar.value += 1;
            experiencePointsText.text = $"Experience Points: {oldExperiencePoints}";
            requiredExperience -= 1;
            requiredExperienceText.text = $"To Next Level: {requiredExperience}";

            // Checked once per point, so one point can raise the level at most once.
            if (oldExperiencePoints >= gameData.currentLevelThreshold)
            {
                gameData.Level++;
                levelText.text = $"Level: {gameData.Level}";
                gameData.previousLevelThreshold = gameData.currentLevelThreshold;
                // Each new threshold is 2.5 times the last, floored. Example: 100 becomes 250,
                // then 625. The remaining bar width is then 625 - 250 = 375.
                gameData.currentLevelThreshold = Mathf.Floor(gameData.currentLevelThreshold * 2.5f);
                experienceBar.minValue = gameData.previousLevelThreshold;
                experienceBar.maxValue = gameData.currentLevelThreshold;
                requiredExperience = gameData.currentLevelThreshold - gameData.previousLevelThreshold;
                requiredExperienceText.text = $"To Next Level: {requiredExperience}";
            }
        }

        
        yield return new WaitForSeconds(1f);
        blackFadeInObject.GetComponent<BlackFadeIn>().FadeIn();
        yield return new WaitForSeconds(1f);

        if(gameData.SceneToLoad == "")
        {
            SceneManager.LoadSceneAsync("Overworld1");
        } else
        {
            SceneManager.LoadSceneAsync(gameData.SceneToLoad);
        }
    }

    //This method switches to skill menu from main menu
    public void OpenSkillMenu()
    {

        //Disables button from being used
        EnemyNotClickable();

        NormalUI.SetActive(false);
        SkillMenuUI.SetActive(true);

        battleText.text = "Select a skill from the menu";
    }

    public void CloseSkillMenu()
    {
        //Disables button from being used
        EnemyNotClickable();

        NormalUI.SetActive(true);
        SkillMenuUI.SetActive(false);
        // Cleared so a cancelled skill is not kept as the selection.
        currentSkill = null;

        battleText.text = $"{currentTurn.name}'s turn";
    }

    public void BackToSkillMenu()
    {
        //Disables button from being used
        EnemyNotClickable();

        SkillAttackUI.SetActive(false);
        SkillMenuUI.SetActive(true);

        battleText.text = "Select a skill from the menu";
    }

    public void BackToRegularMenu()
    {
        //Disables button from being used
        EnemyNotClickable();

        currentState = "Normal";

        AttackingUI.SetActive(false);
        NormalUI.SetActive(true);
        currentSkill = null;

        battleText.text = $"{currentTurn.name}'s turn";
    }

    //This method closes all skill menus after it is used and resumes the battle
    public void CloseAllUI()
    {
        //Disables button from being used
        EnemyNotClickable();

        NormalUI.SetActive(false);
        AttackingUI.SetActive(false);
        SkillAttackUI.SetActive(false);
        SkillMenuUI.SetActive(false);
    }

    /// <summary>
    /// If mana is short nothing happens here. The refusal message comes from CheckButtonSound on
    /// the same click.
    /// </summary>
    public void SelectSkill(SkillPrefab newSkill)
    {
        //Sees if user has enough mana to use skill
        if (currentTurnPlayerScript.currentMana >= newSkill.ManaCost)
        {
            currentSkill = newSkill;

            //sets state to attack so the player is not able to switch targets while menus are down
            currentState = "Attack";

            //Needs to have sets of instructions for each different skill
            //Defend skill
            if (newSkill.isDefend == true)
            {
                CloseAllUI();
                currentTurnPlayerScript.Defend(newSkill);
            }

            else if (newSkill.isRegularAttack)
            {
                // A regular attack opens from the normal menu. Every other targeted skill opens
                // SkillAttackUI from the skill menu.
                AttackingUI.SetActive(true);

                NormalUI.SetActive(false);

                //enable clickable feature on all enemy game objects
                EnemyClickable();

                battleText.text = "Select an enemy target";
            }

            //Ally targeted skills either revive or support
            else if (newSkill.isAllyTargetable)
            {
                SkillAttackUI.SetActive(true);
                SkillMenuUI.SetActive(false);

                battleText.text = "Select an ally target";

                if (newSkill.isRevive)
                {
                    currentState = "Revive";
                } else
                {
                    currentState = "Support";
                }
            }

            else
            {
                SkillAttackUI.SetActive(true);
                SkillMenuUI.SetActive(false);

                battleText.text = "Select an enemy target";
                EnemyClickable();
            }

            
        }
        
    }

    public void ChangeSkillText(SkillPrefab newSkill)
    {
        skillText.text = $"{newSkill.SkillName} \n\nMana Cost: {newSkill.ManaCost} \n";

        if (newSkill.isAttackSkill)
        {
            skillText.text += $"Damage Multiplier: {newSkill.DamageMultiplier}\nExtra Crit Damage Multiplier: {newSkill.CritDamageMultiplier}\nExtra Crit Chance: {newSkill.CritChance}\n";
        }

        if (newSkill.hasSelfDamage)
        {
            skillText.text += $"Self Damage Percentage: {newSkill.selfDamagePercentage}%\n";
        }

        if (newSkill.isAttackBuff)
        {
            // The duration is shown one lower than buffDuration.
            skillText.text += $"Attack Buff: {newSkill.damageBuffPercent}%\nBuff Duration: {newSkill.buffDuration - 1} turns\n";
        }

        if (newSkill.isRevive)
        {
            skillText.text += $"Dead players only\n";
        }

        if (newSkill.isHeal)
        {
            skillText.text += $"Heal Percentage: {newSkill.HealPercent}% \n";
        }

        skillText.text += $"\n{newSkill.Description}";
    }

    //These modules are for when the player needs to attack the enemy or support an ally
    public void EnemyClickable()
    {
        // Only living enemies in EnemySide are changed, and each must have a Button.
        foreach (GameObject enemy in EnemySide)
        {
            Button button = enemy.GetComponent<Button>();
            button.interactable = true;
        }
    }

    public void EnemyNotClickable()
    {
        foreach (GameObject enemy in EnemySide)
        {
            Button button = enemy.GetComponent<Button>();
            button.interactable = false;
        }
    }

    /// <summary>
    /// Returns false only for a skill button the current player cannot afford. Any other button
    /// counts as a successful click.
    /// </summary>
    public bool CheckButtonSound(GameObject checkedButton)
    {
        if (checkedButton.GetComponent<SkillPrefab>() != null)
        {
            SkillPrefab skillScript = checkedButton.GetComponent<SkillPrefab>();
            if (currentTurnPlayerScript.currentMana < skillScript.ManaCost)
            {
                battleText.text = $"Not enough mana to use {skillScript.SkillName}";
                StartCoroutine(revertSkillTextBack(battleText.text));
                return false;
            } 
        }

        return true;
    }

    IEnumerator revertSkillTextBack(string currentText)
    {
        yield return new WaitForSeconds(1);
        // Restores the prompt only if no newer message replaced this one during the wait.
        if (battleText.text == currentText)
        {
            battleText.text = "Select a skill from the menu";
        }
    }
}
