// Not Unity API: the console "Unity player". Loads the launcher prefab, then runs fixed-step frames on the typed commands
// of standard input (PlayerCommands), printing the game's log. Option --data DIR (or env UNITY_PERSISTENT_DATA) names the
// persistent data folder.
using System;
using UnityEngine;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") PlayerHost.PersistentDataPath = System.IO.Path.GetFullPath(args[i + 1]);
            _ = typeof(DeformedSteelSpider.GameEntry).Assembly;
            bool piped = Console.IsInputRedirected;
            if (!piped) Console.WriteLine(PlayerCommands.Help);
            PlayerHost.Boot();
            string line;
            while (!PlayerHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (piped && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
                string output = PlayerCommands.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            return 0;
        }
    }
}
