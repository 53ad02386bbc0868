using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

// The scenes, built in code: the project's own components with their fields set as the inspector would,
// buttons and input actions wired as the scene's persistent listeners would. Art and sound are blank placeholders.
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["TitleScreen"] = TitleScreen;
        Engine.Scenes["Overworld1"] = () => Overworld("Overworld1", "Overworld2", new Vector3(10, 0, 0), new Vector3(-8, 0, 0));
        Engine.Scenes["Overworld2"] = () => Overworld("Overworld2", "Overworld1", new Vector3(-10, 0, 0), new Vector3(8, 0, 0));
    }

    static void TitleScreen()
    {
        MakeGameData();
        (GameObject fadeIn, GameObject fadeOut) = MakeFades();
        Make("Title Screen").AddComponent<StartTitleScreen>().blackFadeOutObject = fadeOut;

        StartGame startGame = MakeButton("New Game", null).gameObject.AddComponent<StartGame>();
        startGame.startingCurrentLevelThreshold = 200;
        startGame.startingPosition = new Vector3(0, 0, 0);
        startGame.startingScene = "Overworld1";
        startGame.fadeInObject = fadeIn;

        LoadGame loadGame = MakeButton("Load Game", null).gameObject.AddComponent<LoadGame>();
        loadGame.fadeInObject = fadeIn;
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

        GameObject player = Make("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        PlayerOverworldInput controls = player.AddComponent<PlayerOverworldInput>();
        controls.Speed = 5;
        PlayerInput input = player.AddComponent<PlayerInput>();
        input.ActionEvent("Move").AddListener(controls.Move);
        input.ActionEvent("Pause").AddListener(controls.Pause);

        controls.pauseMenu = Make("Pause Menu", null, false);
        PauseMenu pauseMenu = controls.pauseMenu.AddComponent<PauseMenu>();
        pauseMenu.fadeInObject = fadeIn;
        MakeButton("Continue", controls.pauseMenu, pauseMenu.ContinueGame);
        MakeButton("Save", controls.pauseMenu, pauseMenu.SaveGame);
        MakeButton("Quit", controls.pauseMenu, pauseMenu.StartQuitGame);

        GameObject path = Make("Path to " + otherScene);
        path.transform.position = pathPosition;
        path.AddComponent<BoxCollider2D>();
        OverworldSceneTransition transition = path.AddComponent<OverworldSceneTransition>();
        transition.nextOverworldScene = otherScene;
        transition.fadeInObject = fadeIn;
        transition.newPosition = arrivalInOtherScene;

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

    static void MakeGameData()
    {
        GameObject gameData = Make("GameData");
        gameData.tag = "GameData";
        gameData.AddComponent<GameData>();
    }

    // The black sprites that slide over the screen at a scene's end (in) and away at its start (out)
    static (GameObject, GameObject) MakeFades()
    {
        GameObject fadeIn = Make("Black Fade In");
        fadeIn.transform.position = new Vector3(0, 20, 0);
        fadeIn.AddComponent<BlackFadeIn>().speed = 0.5f;
        GameObject fadeOut = Make("Black Fade Out", null, false);
        BlackFadeIn slideAway = fadeOut.AddComponent<BlackFadeIn>();
        slideAway.targetLocation = new Vector3(0, -20, 0);
        slideAway.speed = 0.5f;
        return (fadeIn, fadeOut);
    }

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
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
