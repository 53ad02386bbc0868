using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine is one global state: tests run one at a time, each from an empty world with its own save folder
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        // A new folder for each test, so no save file is left by another test.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rpg-tests", Guid.NewGuid().ToString());
    }

    // The title screen, started as the example starts it
    protected static void StartGame()
    {
        Scenes.Register();
        SceneManager.LoadSceneAsync("TitleScreen");
        Engine.Run(2 * Engine.FrameStep);
    }

    // Typed commands, as a player types them; none may be refused
    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            // A refused command returns a message, so it fails here.
            Assert.Equal("", Program.Command(command));
        }
    }

    protected static void WaitUntil(Func<bool> condition, float seconds = 30)
    {
        // Checks first, so an already true condition runs no frame. 30 s is at most 1500 frames.
        for (int frame = 0; frame < seconds / Engine.FrameStep && !condition(); frame++)
        {
            Engine.Frame();
        }
        Assert.True(condition(), "timed out");
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameData Data => GameObject.FindWithTag("GameData").GetComponent<GameData>();

    protected static Vector3 PlayerPosition => GameObject.FindWithTag("Player").transform.position;

    protected static GameObject Active(string name)
    {
        // Null when no object has the name.
        return Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;
    }
}
