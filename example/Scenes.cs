/*
 * Builds each scene of the game in code and stores a builder for it under its scene name in
 * Engine.Scenes; calling a builder is what creates that scene's objects. Each builder starts with
 * its own GameData object and a fresh pair of black fade sprites from MakeFades. The fade-out goes
 * to whatever opens the scene (StartTitleScreen, OverworldSceneStart or the BattleManager), and
 * the fade-in goes to every component here that can leave it. Both overworlds come from one
 * builder that differs only in the names and positions passed in. The small Make helpers at the
 * end create named objects under an optional parent, optionally inactive, so hidden menus, skill
 * groups and icon templates are kept out of the active hierarchy along with their children.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// The scenes, built in code: the project's own components with their fields set as the inspector would,
// buttons and input actions wired as the scene's persistent listeners would. No art; audio clips are left empty.
public static class Scenes
{
    /// <summary>
    /// Only maps names to builders and builds nothing itself. The overworld entries are lambdas
    /// that fix four values: the scene's own name, the scene its path leads to, the path's position
    /// and where the player lands in that other scene.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["TitleScreen"] = TitleScreen;
        // Overworld1's path at x 10 lands the player at x -8 in Overworld2, whose path back is at
        // x -10. Those 2 units are wider than the 1 unit two default 1-by-1 boxes need to touch,
        // so the player does not arrive on the return path's collider.
        Engine.Scenes["Overworld1"] = () => Overworld("Overworld1", "Overworld2", new Vector3(10, 0, 0), new Vector3(-8, 0, 0));
        Engine.Scenes["Overworld2"] = () => Overworld("Overworld2", "Overworld1", new Vector3(-10, 0, 0), new Vector3(8, 0, 0));
        Engine.Scenes["Battle"] = Battle;
    }

    static void TitleScreen()
    {
        // Every scene makes a new object tagged GameData, so a tag lookup has one to find in each
        // scene built here.
        MakeGameData();
        (GameObject fadeIn, GameObject fadeOut) = MakeFades();
        // Receives the inactive fade-out sprite; the three buttons below share the active fade-in
        // sprite.
        Make("Title Screen").AddComponent<StartTitleScreen>().blackFadeOutObject = fadeOut;

        // This button gets no onClick listener here; the StartGame component is added to the same
        // object.
        StartGame startGame = MakeButton("New Game", null).gameObject.AddComponent<StartGame>();
        startGame.startingCurrentLevelThreshold = 200;
        // New games begin at Overworld1's origin, 5 units below that scene's Black Sprite at (0,
        // 5, 0) and 10 units left of its path.
        startGame.startingPosition = new Vector3(0, 0, 0);
        startGame.startingScene = "Overworld1";
        startGame.fadeInObject = fadeIn;

        LoadGame loadGame = MakeButton("Load Game", null).gameObject.AddComponent<LoadGame>();
        loadGame.fadeInObject = fadeIn;
        // The error text is created inactive (last argument false), and LoadGame receives its
        // GameObject, not its Text component.
        loadGame.loadErrorText = MakeText("Load Error Text", null, "No save file found", false).gameObject;
        loadGame.loadErrorText.AddComponent<TemporaryObject>().timeActive = 2;

        MakeButton("Exit", null).gameObject.AddComponent<ExitGame>().fadeInObject = fadeIn;
    }

    // Both overworlds: the player, the pause menu, the path to the other overworld, and in Overworld1 the Black Sprite
    static void Overworld(string scene, string otherScene, Vector3 pathPosition, Vector3 arrivalInOtherScene)
    {
        MakeGameData();
        (GameObject fadeIn, GameObject fadeOut) = MakeFades();
        Make("Overworld Start").AddComponent<OverworldSceneStart>().blackFadeOutObject = fadeOut;

        // The player is tagged Player and is the only object built in an overworld with a
        // Rigidbody2D; the path and the Black Sprite have colliders only.
        GameObject player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        PlayerOverworldInput controls = player.AddComponent<PlayerOverworldInput>();
        controls.Speed = 5;
        PlayerInput input = player.AddComponent<PlayerInput>();
        input.ActionEvent("Move").AddListener(controls.Move);
        input.ActionEvent("Pause").AddListener(controls.Pause);

        // The pause menu starts inactive, and its three buttons are its children, so they stay
        // hidden with it; PlayerOverworldInput keeps the reference to it.
        controls.pauseMenu = Make("Pause Menu", null, false);
        PauseMenu pauseMenu = controls.pauseMenu.AddComponent<PauseMenu>();
        pauseMenu.fadeInObject = fadeIn;
        MakeButton("Continue", controls.pauseMenu, pauseMenu.ContinueGame);
        MakeButton("Save", controls.pauseMenu, pauseMenu.SaveGame);
        MakeButton("Quit", controls.pauseMenu, pauseMenu.StartQuitGame);

        // The name is built from the destination, so Overworld1 holds "Path to Overworld2" and
        // Overworld2 holds "Path to Overworld1".
        GameObject path = Make("Path to " + otherScene);
        path.transform.position = pathPosition;
        path.AddComponent<BoxCollider2D>();
        OverworldSceneTransition transition = path.AddComponent<OverworldSceneTransition>();
        transition.nextOverworldScene = otherScene;
        transition.fadeInObject = fadeIn;
        transition.newPosition = arrivalInOtherScene;

        // Only Overworld1 gets the Black Sprite; its EnemyStartBattle names the Battle scene
        // registered in Register.
        if (scene == "Overworld1")
        {
            GameObject blackSprite = Make("Black Sprite");
            blackSprite.transform.position = new Vector3(0, 5, 0);
            blackSprite.AddComponent<BoxCollider2D>();
            EnemyStartBattle startBattle = blackSprite.AddComponent<EnemyStartBattle>();
            startBattle.battleSceneName = "Battle";
            startBattle.fadeInObject = fadeIn;
        }
    }

    // The players and the enemy come before the Battle Manager, so that their Start runs before it calculates the first turn
    static void Battle()
    {
        MakeGameData();
        // The camera and the sound object are tagged MainCamera and UniversalSounds for lookups by
        // tag. The sound object's AudioSource is also handed to the manager below.
        GameObject mainCamera = Make("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Animator>();
        GameObject universalSounds = Make("Universal Sounds");
        universalSounds.tag = "UniversalSounds";
        universalSounds.AddComponent<AudioSource>();
        (GameObject fadeIn, GameObject fadeOut) = MakeFades();

        GameObject players = Make("Players");
        // The arguments are damage, crit chance, health, mana, mana regen and speed. The Hero has
        // 20, 10, 100, 10, 2 and 12, against the Mage's 10, 5, 70, 20, 4 and 10. The enemy's speed
        // is 8.
        Player hero = MakePlayer("Hero", players, 20, 10, 100, 10, 2, 12);
        // The Hero's skills are built under his hidden SkillsGroup as full skill buttons. Their
        // costs of 4 and 3 each fit within his 10 mana.
        SkillPrefab powerStrike = MakeSkill("Power Strike", hero.SkillsGroup, true);
        powerStrike.ManaCost = 4;
        powerStrike.isAttackSkill = true;
        powerStrike.DamageMultiplier = 2;
        powerStrike.CritChance = 10;
        powerStrike.CritDamageMultiplier = 1.5f;
        powerStrike.hasSelfDamage = true;
        powerStrike.selfDamagePercentage = 10;
        powerStrike.Description = "A heavy blow that strains its user.";
        SkillPrefab battleCry = MakeSkill("Battle Cry", hero.SkillsGroup, true);
        battleCry.ManaCost = 3;
        battleCry.isAllyTargetable = true;
        battleCry.isAttackBuff = true;
        battleCry.damageBuffPercent = 150;
        battleCry.buffDuration = 3;
        battleCry.Description = "Raises an ally's damage.";

        Player mage = MakePlayer("Mage", players, 10, 5, 70, 20, 4, 10);
        SkillPrefab heal = MakeSkill("Heal", mage.SkillsGroup, true);
        heal.ManaCost = 4;
        heal.isAllyTargetable = true;
        heal.isHeal = true;
        heal.HealPercent = 30;
        heal.Description = "Restores an ally's health.";
        // At 8, Revive is the costliest skill, taking 8 of the Mage's 20 mana; unlike Heal, it
        // also sets a buffDuration.
        SkillPrefab revive = MakeSkill("Revive", mage.SkillsGroup, true);
        revive.ManaCost = 8;
        revive.isAllyTargetable = true;
        revive.isRevive = true;
        revive.HealPercent = 50;
        revive.buffDuration = 3;
        revive.Description = "Brings a fallen ally back, or protects a living one with an auto-revive.";

        GameObject enemies = Make("Enemies");
        GameObject blackSprite = Make("Black Sprite", enemies);
        blackSprite.AddComponent<Animator>();
        blackSprite.AddComponent<AudioSource>();
        Enemy enemy = blackSprite.AddComponent<Enemy>();
        // The enemy is clickable like the players, and its click calls checkState. It gets health
        // and wait bars and a damage text, but no mana bar or health and mana texts.
        blackSprite.AddComponent<Button>().onClick.AddListener(enemy.checkState);
        blackSprite.AddComponent<BlackSpriteEnemyBehavior>();
        // The enemy's stats are set directly rather than as the Base values a player uses; its
        // maxHealth of 300 is three times the Hero's 100.
        enemy.maxHealth = 300;
        enemy.Speed = 8;
        enemy.Damage = 15;
        enemy.CritChance = 5;
        enemy.minWaitTime = 100;
        enemy.experiencePoints = 250;
        enemy.HealthBar = MakeBar("Black Sprite Health Bar", blackSprite);
        enemy.WaitTimeBar = MakeBar("Black Sprite Wait Bar", blackSprite);
        enemy.enemyDamageText = MakeText("Black Sprite Damage", blackSprite);
        enemy.BuffIconsHolder = Make("Black Sprite Buffs", blackSprite);
        // The Prefabs holder is created inactive inline and holds only the Defend icon.
        enemy.DefendBuffImage = MakeIcon("Defend", Make("Black Sprite Prefabs", blackSprite, false));
        // Both phase groups are created inactive, so their skills stay out of searches that only
        // see active objects, such as FindObjectsOfType.
        GameObject phase1 = Make("Black Sprite Phase 1 Skills", blackSprite, false);
        SkillPrefab enemyAttack = MakeSkill("Attack", phase1, false);
        enemyAttack.isRegularAttack = true;
        enemyAttack.DamageMultiplier = 1;
        enemyAttack.CritDamageMultiplier = 2;
        enemyAttack.Priority = 3;
        SkillPrefab enemyDefend = MakeSkill("Defend", phase1, false);
        enemyDefend.isDefend = true;
        enemyDefend.Priority = 1;
        GameObject phase2 = Make("Black Sprite Phase 2 Skills", blackSprite, false);
        SkillPrefab darkBlast = MakeSkill("Dark Blast", phase2, false);
        darkBlast.isAttackSkill = true;
        darkBlast.DamageMultiplier = 2;
        darkBlast.CritDamageMultiplier = 1.5f;
        darkBlast.Priority = 1;
        // Groups and thresholds are added in matching order: phase 1 first with 100, then phase 2
        // with 50.
        enemy.SkillSelectionGroups.Add(phase1);
        enemy.SkillSelectionGroups.Add(phase2);
        enemy.StateThresholds.Add(100);
        enemy.StateThresholds.Add(50);
        ShowImageOnHover showInfo = blackSprite.AddComponent<ShowImageOnHover>();
        // The info panel is an inactive Image, and its child text holds the description;
        // ShowImageOnHover keeps only the Image.
        showInfo.imageOnHover = Make("Black Sprite Info", blackSprite, false).AddComponent<Image>();
        MakeText("Black Sprite Info Text", showInfo.imageOnHover.gameObject, "Black Sprite: hits hard once badly hurt");

        GameObject managerObject = Make("Battle Manager");
        managerObject.tag = "BattleManager";
        BattleManager manager = managerObject.AddComponent<BattleManager>();
        // GetComponent finds the AudioSource added to Universal Sounds above, so the manager plays
        // through that same source.
        manager.universalSoundPlayer = universalSounds.GetComponent<AudioSource>();
        manager.musicPlayer = Make("Music", managerObject).AddComponent<AudioSource>();
        manager.battleThemeFadeOutTime = 2;
        manager.blackFadeOutObject = fadeOut;
        manager.blackFadeInObject = fadeIn;
        manager.BattleDelay = 0; // wait bars fill in one frame
        manager.playerGroup = players;
        manager.enemyGroup = enemies;

        // Battle UI holds four menus, all created active. They are the normal actions, an
        // attacking menu with only Back, the skill menu with its holder and text, and a skill
        // attack menu with only Back.
        manager.BattleUI = Make("Battle UI", managerObject);
        manager.battleText = MakeText("Battle Text", manager.BattleUI);
        manager.NormalUI = Make("Normal UI", manager.BattleUI);
        // The menu's Attack and Defend skip MakeSkill's skill-button extras and then get only a
        // Button and a label. This Defend lasts 1, while the enemy's Defend leaves buffDuration
        // unset.
        SkillPrefab attack = MakeSkill("Attack", manager.NormalUI, false);
        attack.isRegularAttack = true;
        attack.DamageMultiplier = 1;
        attack.CritDamageMultiplier = 2;
        MakeLabeledButton(attack.gameObject);
        SkillPrefab defend = MakeSkill("Defend", manager.NormalUI, false);
        defend.isDefend = true;
        defend.buffDuration = 1;
        MakeLabeledButton(defend.gameObject);
        MakeButton("Skills", manager.NormalUI, manager.OpenSkillMenu);
        manager.AttackingUI = Make("Attacking UI", manager.BattleUI);
        // Each Back button calls a different manager method, matching the menu it sits in.
        MakeButton("Back", manager.AttackingUI, manager.BackToRegularMenu);
        manager.SkillMenuUI = Make("Skill Menu UI", manager.BattleUI);
        manager.SkillHolder = Make("Skill Holder", manager.SkillMenuUI);
        manager.skillText = MakeText("Skill Text", manager.SkillMenuUI);
        MakeButton("Back", manager.SkillMenuUI, manager.CloseSkillMenu);
        manager.SkillAttackUI = Make("Skill Attack UI", manager.BattleUI);
        MakeButton("Back", manager.SkillAttackUI, manager.BackToSkillMenu);

        // Game Over and You Win start inactive, and the experience texts and bar sit inside You
        // Win, so they stay hidden with it.
        manager.GameOverUI = Make("Game Over UI", managerObject, false);
        MakeText("Game Over Text", manager.GameOverUI, "Game Over");
        manager.YouWinUI = Make("You Win UI", managerObject, false);
        MakeText("You Win Text", manager.YouWinUI, "You Win!");
        manager.experiencePointsText = MakeText("Experience Text", manager.YouWinUI);
        manager.levelText = MakeText("Level Text", manager.YouWinUI);
        manager.requiredExperienceText = MakeText("To Next Level Text", manager.YouWinUI);
        manager.experienceBar = MakeBar("Experience Bar", manager.YouWinUI);
    }

    // A player with its bars, texts, buff icon prefabs and an empty skills group (under a hidden parent, as prefabs are kept)
    static Player MakePlayer(string name, GameObject group, float damage, float critChance, float health, float mana, float manaRegen, float speed)
    {
        // Each player is a Button whose click calls checkState, the same wiring the enemy gets.
        GameObject entity = Make(name, group);
        entity.AddComponent<Animator>();
        entity.AddComponent<AudioSource>();
        Player player = entity.AddComponent<Player>();
        entity.AddComponent<Button>().onClick.AddListener(player.checkState);
        player.BaseDamage = damage;
        player.BaseCritChance = critChance;
        player.BaseMaxHealth = health;
        player.BaseMaxMana = mana;
        player.BaseManaRegen = manaRegen;
        player.BaseSpeed = speed;
        // Every player gets a minWaitTime of 100, the same as the enemy.
        player.minWaitTime = 100;
        player.HealthBar = MakeBar(name + " Health Bar", entity);
        player.ManaBar = MakeBar(name + " Mana Bar", entity);
        player.WaitTimeBar = MakeBar(name + " Wait Bar", entity);
        player.healthText = MakeText(name + " Health", entity);
        player.manaText = MakeText(name + " Mana", entity);
        player.damageText = MakeText(name + " Damage", entity);
        player.BuffIconsHolder = Make(name + " Buffs", entity);
        // The Prefabs holder is inactive, so the three buff icons and the SkillsGroup under it are
        // too. Skills that MakeSkill later places in SkillsGroup inherit that hidden state.
        GameObject prefabs = Make(name + " Prefabs", entity, false);
        player.AttackBuffImage = MakeIcon("Attack Buff", prefabs);
        player.AutoReviveBuffImage = MakeIcon("Auto-Revive", prefabs);
        player.DefendBuffImage = MakeIcon("Defend", prefabs);
        player.SkillsGroup = Make(name + " Skills", prefabs);
        return player;
    }

    // A skill; a player's skill is a button with sounds and a hover text, copied into the skill menu on its turn
    static SkillPrefab MakeSkill(string name, GameObject group, bool isSkillButton)
    {
        // The GameObject's name is also used as SkillName, so the two always match for skills made
        // here.
        SkillPrefab skill = Make(name, group).AddComponent<SkillPrefab>();
        skill.SkillName = name;
        // Only player skills get a Button, a label, an AudioSource, ButtonSounds and SkillOnHover.
        // Enemy skills stay bare objects, and the menu's Attack and Defend get a button from
        // MakeLabeledButton afterwards.
        if (isSkillButton)
        {
            MakeLabeledButton(skill.gameObject);
            skill.gameObject.AddComponent<AudioSource>();
            skill.gameObject.AddComponent<ButtonSounds>();
            skill.gameObject.AddComponent<SkillOnHover>();
        }
        return skill;
    }

    static void MakeLabeledButton(GameObject gameObject)
    {
        gameObject.AddComponent<Button>();
        // The label is a child Text named after the object with " Label" appended, and it starts
        // empty.
        MakeText(gameObject.name + " Label", gameObject);
    }

    // A buff icon with its turns text
    static GameObject MakeIcon(string name, GameObject parent)
    {
        // The icon takes " Icon" after the given name, and its child " Turns" text starts empty.
        GameObject icon = Make(name + " Icon", parent);
        icon.AddComponent<Image>();
        MakeText(name + " Turns", icon);
        return icon;
    }

    static void MakeGameData()
    {
        GameObject gameData = Make("GameData");
        gameData.tag = "GameData";
        gameData.AddComponent<GameData>();
    }

    // The black sprites that slide over the screen at a scene's end (in) and away at its start (out)
    static (GameObject, GameObject) MakeFades()
    {
        // The fade-in starts active, 20 units above the origin, with its targetLocation left at
        // the component's default. The fade-out starts inactive and heads to 20 units below. Both
        // move at speed 0.5.
        GameObject fadeIn = Make("Black Fade In");
        fadeIn.transform.position = new Vector3(0, 20, 0);
        fadeIn.AddComponent<BlackFadeIn>().speed = 0.5f;
        GameObject fadeOut = Make("Black Fade Out", null, false);
        BlackFadeIn slideAway = fadeOut.AddComponent<BlackFadeIn>();
        slideAway.targetLocation = new Vector3(0, -20, 0);
        slideAway.speed = 0.5f;
        return (fadeIn, fadeOut);
    }

    /// <summary>
    /// The parent is set before the active state, and a null parent gives a root object. An object
    /// created inactive hides its whole subtree, since activeInHierarchy checks every parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        gameObject.SetActive(active);
        return gameObject;
    }

    static Text MakeText(string name, GameObject parent, string text = "", bool active = true)
    {
        Text label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, GameObject parent, UnityAction onClick = null)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // A null onClick adds no listener, leaving the click to components added to the object
        // afterwards.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static Slider MakeBar(string name, GameObject parent)
    {
        Slider bar = Make(name, parent).AddComponent<Slider>();
        // The cast holds because every GameObject here gets a RectTransform as its transform. The
        // fill is a child with an Image, and fillRect is the only Slider field set.
        bar.fillRect = (RectTransform)Make(name + " Fill", bar.gameObject).transform;
        bar.fillRect.gameObject.AddComponent<Image>();
        return bar;
    }
}
