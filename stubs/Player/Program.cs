// Stand-in for the Unity player (the host program): boots the first scene, runs frames of 1/60 s and feeds
// typed commands to the game, one a line, until `quit`, the end of input, or the game quits.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Help = "commands: frames N | key K | hold K | release K | mouse X Y | down B | up B | click B | scroll D | button LABEL | screen | quit";

    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        int sceneAt = Array.IndexOf(args, "--scene");
        EngineHost.OpenScene(sceneAt >= 0 && sceneAt + 1 < args.Length ? args[sceneAt + 1] : Scenes.Boot);
        Console.WriteLine(Help);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string rest = words.Length > 1 ? words[1] : "";
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(words[0], rest)) break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                Console.WriteLine("? " + e.Message + "\n" + Help);
            }
        }
        if (EngineHost.QuitRequested) Console.WriteLine("[Player] The game quit.");
        return 0;
    }

    /// <summary>
    /// One-shot inputs (key, click, scroll, button) run their own frame; held states take effect on the
    /// next frame that `frames` runs.
    /// </summary>
    static bool Run(string command, string rest)
    {
        switch (command)
        {
            case "frames": EngineHost.RunFrames(int.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "key": EngineHost.PressKey(Key(rest)); EngineHost.RunFrame(); break;
            case "hold": EngineHost.HoldKey(Key(rest)); break;
            case "release": EngineHost.ReleaseKey(Key(rest)); break;
            case "mouse":
                string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                EngineHost.SetMouse(Number(xy[0]), Number(xy[1]));
                break;
            case "down": EngineHost.MouseDown(int.Parse(rest)); break;
            case "up": EngineHost.MouseUp(int.Parse(rest)); break;
            case "click":
                EngineHost.MouseDown(int.Parse(rest));
                EngineHost.RunFrame();
                EngineHost.MouseUp(int.Parse(rest));
                EngineHost.RunFrame();
                break;
            case "scroll": EngineHost.Scroll(Number(rest)); EngineHost.RunFrame(); break;
            case "button": EngineHost.ClickButton(rest); EngineHost.RunFrame(); break;
            case "screen": Console.WriteLine(EngineHost.DescribeScreen()); break;
            case "quit": return false;
            default: Console.WriteLine("? " + Help); break;
        }
        return true;
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
