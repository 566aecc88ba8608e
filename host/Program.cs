// The start, doing the engine's part: reads the player's commands from standard input (one a line,
// typed or piped) and prints log lines, scene loads and, on `show`, what the screen shows.
using System;
using System.Globalization;

namespace AgentDestruct.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "AgentDestruct.prefs";
            // The loop stops at the second-to-last argument, so a trailing --prefs with no value
            // is ignored, and when --prefs appears more than once the last one wins.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
            }
            var host = new GameHost(prefs);
            host.Printed += Console.WriteLine;
            // Start loads MainMenu and runs one frame before any command is read.
            host.Start();
            string line;
            // ReadLine returns null at the end of the input, which ends the loop with exit code 0.
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // The command is the first word and the rest, trimmed, is the argument; for
                // example "wait 1.5" gives "wait" and "1.5", and "type hi there" gives "hi there".
                int space = line.IndexOf(' ');
                string command = space < 0 ? line : line.Substring(0, space);
                string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
                try
                {
                    switch (command)
                    {
                        case "press": host.Press(argument); break;
                        case "hold": host.Hold(argument); break;
                        case "release": host.Release(argument); break;
                        // Parsing with the invariant culture means "1.5" reads as one and a half
                        // in any locale.
                        case "wait": host.Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                        case "pad": host.ConnectPad(); break;
                        case "unpad": host.RemovePad(); break;
                        case "type": host.Type(argument); break;
                        case "show": foreach (string shown in host.Show()) Console.WriteLine(shown); break;
                        case "quit": return 0;
                        default: Console.WriteLine("unknown command: " + command); break;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is FormatException)
                {
                    // An unknown control name or a number that doesn't parse prints its message
                    // and the loop goes on; any other exception ends the program.
                    Console.WriteLine(e.Message);
                }
            }
            return 0;
        }
    }
}
