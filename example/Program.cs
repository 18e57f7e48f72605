// The start: plays the Unity player's part. `dotnet run --project example -- [platform] < commands`; the commands
// are listed in README.md ("The start"). Each screen change is printed as "== Screen", the game's log as is.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>Commands the areas add (see MainScene's hooks): name (lower case) to an action on the line's words.</summary>
    public static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>();

    public static int Main(string[] args)
    {
        // EXAMPLE_DATA_PATH overrides the data folder. Otherwise each platform gets its own folder
        // under local app data, so saves made on one platform never mix with another's.
        CustomRuntimePlatforms platform = GameHost.PlatformFromCommandLine();
        string dataPath = Environment.GetEnvironmentVariable("EXAMPLE_DATA_PATH");
        if (string.IsNullOrEmpty(dataPath))
        {
            dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), "example-game", platform.ToString());
        }
        Console.WriteLine("Platform " + platform + ", data in " + dataPath);

        GameHost.Start(platform, dataPath);
        // The handler is subscribed after Start, so only screen changes from then on are printed.
        GameHost.ScreenChanged += screen => Console.WriteLine("== " + screen);

        string line;
        int lineNumber = 0;
        string end = "End of input";
        // The loop ends when the game asks to quit, at end of input, or when Run returns false.
        while (!GameHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            lineNumber++;
            // Text after '#' is a comment. Lines that are blank once it is cut are skipped but
            // still counted, so reported line numbers match the input.
            int comment = line.IndexOf('#');
            // A null separator array splits on any whitespace, and runs of it give no empty words.
            string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                if (!Run(words))
                {
                    end = "Stopped";
                    break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("line " + lineNumber + ": " + e.Message + " (" + line.Trim() + ")");
            }
        }
        // The exit code is 0 however the run ends.
        Console.WriteLine(GameHost.QuitRequested ? "Application.Quit" : end);
        return 0;
    }

    /// <summary>Runs one command; false to stop.</summary>
    private static bool Run(string[] words)
    {
        Action<string[]> command;
        // Built-in names are matched before the hooks in Commands, so a hook with the same name
        // never runs. Any other word is pressed as a key or button.
        switch (words[0].ToLowerInvariant())
        {
            case "quit":
                return false;
            case "wait":
                GameHost.RunFrames(Count(words, 1));
                return true;
            case "hold":
                GameHost.Hold(Name(words[1]), Count(words, 2));
                return true;
            case "collide":
                GameObject a = FindObject(words[1]);
                GameObject b = FindObject(words[2]);
                // The velocity points from a to b with the given speed, 10 by default. For
                // example, a at the origin and b at (3,4,0) with speed 10 gives (6,8,0).
                float speed = words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 10f;
                GameHost.Collide(a, b, (b.transform.position - a.transform.position).normalized * speed);
                GameHost.RunFrames(1);
                return true;
            case "trigger":
            case "untrigger":
                GameHost.Trigger(FindObject(words[1]), FindObject(words[2]), words[0].ToLowerInvariant() == "trigger");
                GameHost.RunFrames(1);
                return true;
            case "connect":
            case "disconnect":
                GameHost.SetConnected(words[1], words[0].ToLowerInvariant() == "connect");
                GameHost.RunFrames(1);
                return true;
            case "sticks":
                GameHost.HoldSticks(words[1], new Vector2(Float(words[2]), Float(words[3])), new Vector2(Float(words[4]), Float(words[5])), Count(words, 6));
                return true;
            case "axis":
                // The axis name is every word between the command and the last two, so it may
                // contain spaces. "axis Mouse X 0.5 3" holds "Mouse X" at 0.5 for 3 frames.
                GameHost.HoldAxis(string.Join(" ", words, 1, words.Length - 3),
                    float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture), Count(words, words.Length - 1));
                return true;
        }
        if (Commands.TryGetValue(words[0].ToLowerInvariant(), out command))
        {
            command(words);
            return true;
        }
        GameHost.Press(Name(words[0]));
        return true;
    }

    private static GameObject FindObject(string path)
    {
        GameObject go = GameHost.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no active object " + path);
        }
        return go;
    }

    private static string Name(string name)
    {
        if (!GameHost.IsInput(name))
        {
            throw new ArgumentException("unknown command, key or button: " + name);
        }
        return name;
    }

    private static float Float(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A missing count means 1.
    /// </summary>
    private static int Count(string[] words, int index)
    {
        return words.Length > index ? int.Parse(words[index], CultureInfo.InvariantCulture) : 1;
    }
}
