// The start: does the engine's part (paths, scene Start, frames) and reads commands from stdin:
// show | click PATH | wait SECONDS | quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = "save";
        string serverVersion = null;
        string serverData = null;
        // Each flag takes the next argument as its value, and a later repeat of a flag wins. A
        // flag in last place has no value and is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                data = args[i + 1];
            }
            if (args[i] == "--server-version")
            {
                serverVersion = args[i + 1];
            }
            if (args[i] == "--server-data")
            {
                serverData = Path.GetFullPath(args[i + 1]);
            }
        }
        Engine.Start(Path.GetFullPath(data));
        var server = new StandIn.GameServer();
        if (serverVersion != null)
        {
            server.Version = serverVersion;
        }
        server.DataFile = serverData;
        // The server starts, and what it returns is stored in URLConfig.HOST before the Start
        // scene loads.
        URLConfig.HOST = server.Start();
        SceneManager.LoadScene("Start");
        // Runs one second first, so the scene has run before the first command is read.
        Engine.Run(1f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            // The first word is the command and the trimmed rest is its argument: "click  A/B"
            // gives "click" and "A/B".
            string command = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "show")
            {
                Console.Write(Engine.Show());
            }
            else if (command == "click")
            {
                if (!Engine.Click(arg))
                {
                    Console.WriteLine("not found: " + arg);
                }
                // The second still runs when the click target was not found.
                Engine.Run(1f);
            }
            else if (command == "wait")
            {
                // Invariant culture makes "0.5" parse the same on every locale.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
            }
            else if (command == "quit")
            {
                break;
            }
            else if (command.Length > 0)
            {
                Console.WriteLine("commands: show | click PATH | wait SECONDS | quit");
            }
        }
        // Reached on quit or at the end of input.
        server.Stop();
        return 0;
    }
}
