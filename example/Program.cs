// The start: does the host's part. It registers the game's scene with the engine stand-in, loads it,
// and plays a player's commands from standard input, one a line, until it ends:
//   tap NAME [N]   taps the N-th shown button of that name (1 by default)
//   hold NAME      presses a button down (Amplitude, Phase); release NAME lets it go
//   wait SECONDS   runs that much game time as frames
// After each command it prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene.Register();
        Engine.LoadScene(Scene.Name);
        Engine.Frame();
        Console.WriteLine(Commands.Show());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            string answer = Commands.Run(line);
            if (Engine.sceneLoaded)
            {
                Engine.Frame();
            }
            if (answer != null)
            {
                Console.WriteLine(answer);
            }
            Console.WriteLine(Commands.Show());
        }
        PlayerPrefs.Save();
    }
}

public static class Commands
{
    /// <summary>Runs one command; returns why a button could not be used, else null.</summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Run(seconds);
            return null;
        }
        if (words.Length < 2 || !new[] { "tap", "hold", "release" }.Contains(words[0]))
        {
            return "unknown command: " + line;
        }

        Button[] named = UnityEngine.Object.FindObjectsOfType<Button>(true).Where(b => b.gameObject.name == words[1]).ToArray();
        Button[] shown = named.Where(b => b.gameObject.activeInHierarchy).ToArray();
        int n = 1;
        if (words.Length > 2 && (!int.TryParse(words[2], out n) || n < 1))
        {
            return "unknown command: " + line;
        }
        if (named.Length == 0)
        {
            return "no button " + words[1];
        }
        if (shown.Length < n)
        {
            return words[1] + " is hidden";
        }
        Button button = shown[n - 1];
        if (!button.interactable)
        {
            return words[1] + " is not interactable";
        }

        if (words[0] == "tap")
        {
            button.onClick.Invoke();
        }
        else if (words[0] == "hold")
        {
            button.GetComponent<PointerEvents>().onDown.Invoke();
        }
        else
        {
            button.GetComponent<PointerEvents>().onUp.Invoke();
        }
        Engine.Frame();
        return null;
    }

    /// <summary>Each shown root with its texts and buttons, then the world's labels, the player and the FPS label.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            string[] items = root.GetComponentsInChildren<Component>().Where(c => c.gameObject.activeInHierarchy).Select(Describe).Where(s => s != null).ToArray();
            if (items.Length > 0)
            {
                screen.AppendLine(root.gameObject.name + ": " + string.Join("  ", items));
            }
        }
        screen.AppendLine("World: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => t.text)));
        GameController game = GameController.Get();
        if (game)
        {
            screen.AppendLine("Player: y=" + game.controllers.playerController.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture));
        }
        screen.Append("GUI: " + string.Join(" ", GUI.labels));
        return screen.ToString();
    }

    private static string Describe(Component c)
    {
        string name = c.gameObject.name;
        string texture = c.GetComponent<Image>()?.sprite?.texture?.name;
        if (c is Button button)
        {
            return "[" + name + (texture != null ? ":" + texture : "") + (button.interactable ? "" : " (off)") + "]";
        }
        if (c is Text text && !string.IsNullOrEmpty(text.text))
        {
            return name + "=" + text.text;
        }
        if (c is Image image && image.sprite != null && c.GetComponent<Button>() == null)
        {
            return name + "=<" + (texture ?? "blank") + ">";
        }
        return null;
    }
}
