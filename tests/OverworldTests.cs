/*
 * Checks the title screen and overworld through typed commands: new game, loading with and without
 * a save, saving from the pause menu, quitting, exiting, movement, pausing and the path between
 * the two overworld scenes. Each test starts from a fresh title screen built by the constructor.
 * Scene names and positions are read back after waiting whole seconds of simulated frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class OverworldTests : GameTest
{
    public OverworldTests()
    {
        StartGame();
    }

    void NewGame()
    {
        // Waiting 1.5 s lets the new scene finish loading before the test looks at it.
        Play("click New Game", "wait 1.5");
    }

    [Fact]
    public void NewGameReachesOverworld1AtTheStartingPosition()
    {
        NewGame();

        Assert.Equal("Overworld1", Scene);
        Assert.Equal(new Vector3(0, 0, 0), PlayerPosition);
        Assert.Equal(0, Data.Level);
        Assert.Equal(0, Data.ExperiencePoints);
        Assert.Equal(200, Data.currentLevelThreshold);
        Assert.Equal("Overworld1", Data.SceneToLoad);
    }

    [Fact]
    public void LoadGameWithNoSaveShowsTheErrorForAWhile()
    {
        Play("click Load Game");
        Assert.NotNull(Active("Load Error Text"));

        Play("wait 2.5");
        Assert.Null(Active("Load Error Text"));
        Assert.Equal("TitleScreen", Scene);
    }

    [Fact]
    public void SaveThenLoadGameRestoresTheSceneAndPosition()
    {
        NewGame();
        // Walking right for 3.5 s crosses the path into Overworld2, then a short walk up and a
        // stop leave the player off the (-8, 0, 0) arrival point before saving from the pause
        // menu.
        Play("move 1 0", "wait 3.5", "move 0 1", "wait 0.5", "move 0 0", "pause", "click Save");
        Vector3 saved = PlayerPosition;
        Play("click Quit", "wait 1.5");
        Assert.Equal("TitleScreen", Scene);

        Play("click Load Game", "wait 1.5");

        Assert.Equal("Overworld2", Scene);
        Assert.Equal(saved, PlayerPosition);
        Assert.NotEqual(new Vector3(-8, 0, 0), saved);
    }

    [Fact]
    public void ExitQuitsTheGame()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;

        Play("click Exit", "wait 1.5");
        // Removed before asserting, so the static event keeps no handler from this test.
        Application.quitting -= onQuit;

        Assert.True(quit);
    }

    [Fact]
    public void MoveMovesThePlayerBySpeedTimesTime()
    {
        NewGame();
        Play("move 0 -1");
        float y = PlayerPosition.y;

        Play("wait 1");

        // 50 frames of 0.02 s at 5 units a second move the player down 5, compared to 3 decimals.
        Assert.Equal(y - 5, PlayerPosition.y, 3);
    }

    [Fact]
    public void PauseStopsTimeAndMovementUntilContinue()
    {
        NewGame();
        Play("move 0 -1", "pause");
        Vector3 paused = PlayerPosition;

        Play("wait 1");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(paused, PlayerPosition);

        Play("click Continue", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Active("Pause Menu"));
        Assert.True(PlayerPosition.y < paused.y - 4);
    }

    [Fact]
    public void HoldingThePauseKeyKeepsTheGamePaused()
    {
        NewGame();

        // Without Canceled the key is still held, and this one press must still pause.
        Engine.SendAction(Object.FindObjectsOfType<PlayerInput>().Single(), "Pause", null, InputActionPhase.Started, InputActionPhase.Performed);
        Engine.Frame();

        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Active("Pause Menu"));
    }

    [Fact]
    public void QuitGoesBackToTheTitleScreen()
    {
        NewGame();
        Play("pause", "click Quit", "wait 1.5");

        Assert.Equal("TitleScreen", Scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WalkingIntoThePathArrivesInTheOtherOverworld()
    {
        NewGame();
        Play("move 1 0", "wait 3");

        Assert.Equal("Overworld2", Scene);
        Assert.Equal(new Vector3(-8, 0, 0), PlayerPosition);
    }
}
