/*
 * Runs the game as a console program: it registers the scenes, loads the title screen and gives it
 * two frames, then reads one command a line until input ends or the application quits. Command
 * turns each line into a click, pointer event or input action, and Engine delivers it to a named
 * object or to the scene's PlayerInput. One frame follows each input. Command returns the empty
 * string on success and a one-line message otherwise, and show lists the visible state instead.
 */
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host: registers the scenes, loads the title screen and plays typed commands, one a line
public static class Program
{
    static bool quit;

    public static void Main()
    {
        // Fixes the culture so float.TryParse reads "0.5", and show writes a dot as the decimal
        // mark, whatever the machine's settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Quitting ends the loop below once the command that caused it returns; the loop also ends
        // when ReadLine gives null at the end of input.
        Application.quitting += () => quit = true;
        // the first frame loads the title screen, the second starts it
        SceneManager.LoadSceneAsync("TitleScreen");
        Engine.Run(2 * Engine.FrameStep);
        Console.WriteLine("Commands: click NAME, hover NAME, leave NAME, move X Y, pause, wait SECONDS, show");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    // Runs one command and returns what it prints; each input is followed by one frame, as a player's would be
    public static string Command(string line)
    {
        // Splits into at most two parts: the command word and the rest, which keeps its inner
        // spaces so names such as "Load Game" stay whole.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                return Input(argument, Engine.Click);
            case "hover":
                return Input(argument, Engine.PointerEnter);
            case "leave":
                return Input(argument, Engine.PointerExit);
            case "move":
                string[] xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length != 2 || !float.TryParse(xy[0], out float x) || !float.TryParse(xy[1], out float y))
                {
                    return "Usage: move X Y\n";
                }
                // A move is one Performed phase carrying the direction; "move 0 0" sends a zero
                // vector, which stops the player.
                return PlayerAction("Move", new Vector2(x, y), InputActionPhase.Performed);
            case "pause":
                // a press and release of the key
                return PlayerAction("Pause", null, InputActionPhase.Started, InputActionPhase.Performed, InputActionPhase.Canceled);
            case "wait":
                if (!float.TryParse(argument, out float seconds))
                {
                    return "Usage: wait SECONDS\n";
                }
                // Engine.Run rounds to whole frames of 0.02 s: "wait 1.5" runs 75 frames, and a
                // very short wait such as 0.005 runs none.
                Engine.Run(seconds);
                return "";
            case "show":
                return Show();
            default:
                return $"Unknown command: {line}\n";
        }
    }

    static string Input(string name, Action<GameObject> deliver)
    {
        // When several objects share a name, the first one found gets the input.
        Transform target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);
        if (target == null)
        {
            return $"No active object called {name}\n";
        }
        deliver(target.gameObject);
        // The frame lets what the input started, such as a coroutine or a requested scene change,
        // run before the next command.
        Engine.Frame();
        return "";
    }

    static string PlayerAction(string action, object value, params InputActionPhase[] phases)
    {
        PlayerInput input = Object.FindObjectsOfType<PlayerInput>().FirstOrDefault();
        if (input == null)
        {
            return "No player input in this scene\n";
        }
        Engine.SendAction(input, action, value, phases);
        Engine.Frame();
        return "";
    }

    static string Show()
    {
        // One object can add a line for each of its Text, Slider, Rigidbody2D and interactable
        // Button; buttons appear in brackets, as names a click can use.
        var lines = new StringBuilder($"Scene: {SceneManager.GetActiveScene().name}\n");
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            GameObject o = t.gameObject;
            Text text = o.GetComponent<Text>();
            Slider slider = o.GetComponent<Slider>();
            Button button = o.GetComponent<Button>();
            if (text != null)
            {
                lines.AppendLine($"{o.name}: {text.text}");
            }
            if (slider != null)
            {
                // 0.# keeps at most one decimal, so a value of 75 with a maximum of 100 prints
                // "75/100".
                lines.AppendLine($"{o.name}: {slider.value:0.#}/{slider.maxValue:0.#}");
            }
            if (o.GetComponent<Rigidbody2D>() != null)
            {
                lines.AppendLine($"{o.name}: ({t.position.x:0.##}, {t.position.y:0.##})");
            }
            if (button != null && button.interactable)
            {
                lines.AppendLine($"[{o.name}]");
            }
        }
        return lines.ToString();
    }
}
