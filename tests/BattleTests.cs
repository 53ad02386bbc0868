/*
 * Plays the first battle through typed commands. Each test starts a new game, walks into the Black
 * Sprite and waits for the Battle scene, then drives turns with clicks on Attack, Defend, Skills
 * and targets. Health, mana, speed or crit chance are set directly between frames so that outcomes
 * are fixed. The asserts check the battle manager's state, the entities' stats and the GameData
 * left behind.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BattleTests : GameTest
{
    BattleManager manager;
    Player hero;
    Player mage;
    Enemy enemy;
    readonly StringWriter console = new StringWriter();

    // From the title screen into the Black Sprite; returns once the battle scene is built, before its Start
    public BattleTests()
    {
        // Exceptions the engine logs go to this writer, so the win and loss tests can assert that
        // none were thrown.
        Console.SetError(console);
        StartGame();
        // After 1.5 s the overworld has loaded, and moving up walks the player into the Black
        // Sprite.
        Play("click New Game", "wait 1.5", "move 0 1");
        WaitUntil(() => Scene == "Battle");
        manager = Object.FindObjectsOfType<BattleManager>().Single();
        hero = Object.FindObjectsOfType<Player>().Single(p => p.name == "Hero");
        mage = Object.FindObjectsOfType<Player>().Single(p => p.name == "Mage");
        enemy = Object.FindObjectsOfType<Enemy>().Single();
    }

    // Runs the battle until a player's turn has begun, and returns that player
    Player NextPlayerTurn()
    {
        // Turns follow the battle's own timing, so this can take many frames, up to WaitUntil's 30
        // second limit.
        WaitUntil(() => manager.currentState == "Normal");
        return manager.currentTurnPlayerScript;
    }

    // The enemy always attacks (its Defend never drawn), without crits
    void EnemyOnlyAttacks()
    {
        enemy.SkillSelectionGroups[0].transform.GetChild(1).GetComponent<SkillPrefab>().Priority = 0;
        // A negative crit chance keeps the damage numbers in these tests from depending on a
        // random crit.
        enemy.CritChance = -1;
    }

    [Fact]
    public void WalkingIntoTheBlackSpriteRemembersTheOverworld()
    {
        Assert.Equal("Overworld1", Data.SceneToLoad);
    }

    [Fact]
    public void TheFirstTurnGoesToTheEntityWhoseBarFillsFirst()
    {
        // At speed 20 the mage's bar fills before the hero's.
        mage.BaseSpeed = 20;

        Assert.Same(mage, NextPlayerTurn());
        Assert.Equal("Mage's turn", manager.battleText.text);
    }

    [Fact]
    public void AttackLowersTheEnemysHealthAndSpendsTheTurn()
    {
        Assert.Same(hero, NextPlayerTurn());
        hero.CritChance = -1;

        Play("click Attack", "click Black Sprite");

        Assert.Same(mage, NextPlayerTurn());
        // The plain attack takes 20 of the enemy's 300 health.
        Assert.Equal(280, enemy.currentHealth);
    }

    [Fact]
    public void SelfDamageSkillHurtsItsUser()
    {
        NextPlayerTurn();
        hero.currentMana = 10;
        hero.CritChance = -20;

        Play("click Skills", "click Power Strike(Clone)", "click Black Sprite");

        Assert.Same(mage, NextPlayerTurn());
        // Power Strike takes 40 from the enemy, 10 from the hero and 4 of the hero's 10 mana.
        Assert.Equal(260, enemy.currentHealth);
        Assert.Equal(90, hero.currentHealth);
        Assert.Equal(6, hero.currentMana);
    }

    [Fact]
    public void DefendHalvesTheNextHitAndExpiresAtTheUsersNextTurn()
    {
        EnemyOnlyAttacks();
        NextPlayerTurn();
        mage.currentHealth = 0; // the mage falls at the end of this turn, so the enemy can only hit the hero

        Play("click Defend");
        Assert.True(hero.Defending);

        Assert.Same(hero, NextPlayerTurn());
        // 93 is the hero's 100 less the halved hit, and the defense is gone once the hero's turn
        // comes back.
        Assert.Equal(93, hero.currentHealth);
        Assert.False(hero.Defending);
        Assert.Equal(0, hero.BuffIconsHolder.transform.childCount);
    }

    [Fact]
    public void HealOnAnAllyIsCappedAtMaxHealth()
    {
        NextPlayerTurn();
        Play("click Defend");
        Assert.Same(mage, NextPlayerTurn());
        // From 90 the heal would pass 100, so the assert sees the cap.
        hero.currentHealth = 90;

        Play("click Skills", "click Heal(Clone)", "click Hero", "wait 1.5");

        Assert.Equal(100, hero.currentHealth);
        Assert.Equal(0, mage.currentMana);
    }

    [Fact]
    public void AttackBuffOnAnAllyLastsUntilItExpires()
    {
        EnemyOnlyAttacks();
        NextPlayerTurn();
        hero.currentMana = 10;

        Play("click Skills", "click Battle Cry(Clone)", "click Mage");
        // 15 is the mage's base damage of 10 times the 150% that Battle Cry's text shows, and the
        // buff icon counts down from 3.
        Assert.Equal(15, mage.Damage);
        Assert.Equal("3", mage.BuffList.Single().buffText.text);

        for (int mageTurns = 0; mageTurns < 3; mageTurns++)
        {
            // The hero defends on every other turn; the mage defends on its first two turns, and
            // when its third begins the buff has run out.
            while (NextPlayerTurn() != mage)
            {
                Play("click Defend");
            }
            if (mageTurns < 2)
            {
                Assert.Equal(15, mage.Damage);
                Play("click Defend");
            }
        }
        Assert.Equal(10, mage.Damage);
        Assert.Empty(mage.BuffList);
    }

    [Fact]
    public void ReviveBringsBackADeadAlly()
    {
        NextPlayerTurn();
        hero.currentHealth = 0;
        Play("click Defend");
        Assert.Same(mage, NextPlayerTurn());
        Assert.Contains(hero.gameObject, manager.DeadPlayers);
        mage.currentMana = 20;

        Play("click Skills", "click Revive(Clone)", "click Hero", "wait 1.5");

        Assert.Equal(50, hero.currentHealth);
        Assert.Contains(hero.gameObject, manager.PlayerSide);
        Assert.DoesNotContain(hero.gameObject, manager.DeadPlayers);
    }

    [Fact]
    public void AutoReviveBringsBackAnAllyWhenItDies()
    {
        NextPlayerTurn();
        Play("click Defend");
        Assert.Same(mage, NextPlayerTurn());
        mage.currentMana = 20;
        // The second click on Hero must not cast again, so the mana drops from 20 to 12 only once.
        Play("click Skills", "click Revive(Clone)", "click Hero", "click Hero"); // a second click is not a second cast
        Assert.Equal("Hero gets an auto-revive!", manager.battleText.text);
        Assert.Equal(12, mage.currentMana);

        hero.currentHealth = 0; // falls before the turn ends
        // With the auto-revive on, health 0 brings the hero back at 50 without a Revive cast.
        WaitUntil(() => hero.currentHealth > 0);

        Assert.Equal(50, hero.currentHealth);
        Assert.DoesNotContain(hero.BuffList, buff => buff.buffScript.isRevive);
        Assert.DoesNotContain(hero.gameObject, manager.DeadPlayers);
        NextPlayerTurn();
    }

    [Fact]
    public void SkillWithoutEnoughManaIsRefused()
    {
        NextPlayerTurn();

        Play("click Skills", "click Power Strike(Clone)");

        Assert.Equal("Not enough mana to use Power Strike", manager.battleText.text);
        Assert.Equal("Normal", manager.currentState);
    }

    [Fact]
    public void HoveringASkillShowsItsText()
    {
        NextPlayerTurn();

        Play("click Skills", "hover Battle Cry(Clone)");

        Assert.StartsWith("Battle Cry \n\nMana Cost: 3", manager.skillText.text);
        Assert.Contains("Attack Buff: 150%", manager.skillText.text);
    }

    [Theory]
    [InlineData(300, 15)]
    [InlineData(140, 30)]
    public void EnemyTurnHitsAPlayerHarderBelowHalfHealth(float enemyHealth, float damage)
    {
        enemy.Speed = 13; // just faster than the hero
        Engine.Frame();
        EnemyOnlyAttacks();
        enemy.currentHealth = enemyHealth;

        NextPlayerTurn();

        // 170 is the two players' health together before the hit, so the sum shows the hit
        // whichever player the enemy picks: 15 at 300 health and 30 when the enemy is down to 140.
        Assert.Equal(170 - damage, hero.currentHealth + mage.currentHealth);
    }

    [Fact]
    public void WinningAwardsExperienceAndReturnsToTheOverworld()
    {
        NextPlayerTurn();
        enemy.currentHealth = 1;

        Play("click Attack", "click Black Sprite");
        WaitUntil(() => Scene == "Overworld1");

        // 250 points lie between the thresholds 200 and 500, which makes level 1.
        Assert.Equal(250, Data.ExperiencePoints);
        Assert.Equal(1, Data.Level);
        Assert.Equal(200, Data.previousLevelThreshold);
        Assert.Equal(500, Data.currentLevelThreshold);
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void LosingShowsGameOverAndReturnsToTheOverworld()
    {
        NextPlayerTurn();
        hero.currentHealth = 0;
        mage.currentHealth = 0;

        Play("click Defend");
        WaitUntil(() => manager.GameOverUI.activeSelf);
        WaitUntil(() => Scene == "Overworld1");

        Assert.Equal(0, Data.ExperiencePoints);
        Assert.DoesNotContain("Exception", console.ToString());
    }

    [Fact]
    public void PlayersOfEqualSpeedAndWaitTimeKeepTakingTurns()
    {
        mage.BaseSpeed = hero.BaseSpeed;

        // Passing means four turns come in a row without NextPlayerTurn timing out.
        for (int turn = 0; turn < 4; turn++)
        {
            NextPlayerTurn();
            Play("click Defend");
        }
    }
}
