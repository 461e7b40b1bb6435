using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads "MainMenu", runs frames and reads commands from standard
/// input, one a line (click PATH, hover PATH on|off, drag X1 Y1 X2 Y2, pinch SCALE, press ACTION,
/// wait SECONDS, screen, quit).
/// It stops at the end of input or when the game quits. --quiet silences Debug.Log.
/// </summary>
public static class Program
{
    const string Usage = "commands: click PATH | hover PATH on|off | drag X1 Y1 X2 Y2 | pinch SCALE | press ACTION | wait SECONDS | screen | quit";

    public static int Main(string[] args)
    {
        Debug.Quiet = Array.IndexOf(args, "--quiet") >= 0;
        Scenes.Register();
        Host.Load("MainMenu");
        Host.Wait(1f);

        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (!Run(command, argument))
            {
                break;
            }
        }
        Application.Quit(); // quit, or the end of input: the application quits
        return 0;
    }

    /// <summary>Runs one command (and at least one frame); false for quit.</summary>
    static bool Run(string command, string argument)
    {
        switch (command)
        {
            case "click":
                Host.Click(argument);
                return true;
            case "hover":
                int space = argument.LastIndexOf(' ');
                string state = space < 0 ? "" : argument.Substring(space + 1);
                if (state == "on" || state == "off")
                {
                    Host.Hover(argument.Substring(0, space).Trim(), state == "on");
                    return true;
                }
                break;
            case "press":
                if (argument.Length > 0)
                {
                    Host.Press(argument);
                    return true;
                }
                break;
            case "drag":
                var v = Array.ConvertAll(argument.Split(' ', StringSplitOptions.RemoveEmptyEntries), a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN);
                if (v.Length == 4 && Array.TrueForAll(v, f => !float.IsNaN(f)))
                {
                    Host.Drag(new Vector3(v[0], v[1], 0), new Vector3(v[2], v[3], 0), v[0] == v[2] && v[1] == v[3] ? 0 : 10);
                    return true;
                }
                break;
            case "pinch":
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float scale) && scale > 0)
                {
                    Host.Pinch(scale);
                    return true;
                }
                break;
            case "wait":
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0)
                {
                    Host.Wait(seconds);
                    return true;
                }
                break;
            case "screen":
                Console.Write(Host.Screen());
                Host.Frame();
                return true;
            case "quit":
                return false;
        }
        Console.WriteLine(Usage);
        Host.Frame();
        return true;
    }
}
