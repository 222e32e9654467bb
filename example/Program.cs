// The host: starts the game as the Unity player would, then reads the player's commands from
// standard input and runs frames at 1/30 s. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The default data folder is under the system temp folder. "--data DIR" replaces it,
            // and the last such pair wins; a final "--data" with no value after it is ignored.
            var dataDir = Path.Combine(Path.GetTempPath(), "colors-example");
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    dataDir = args[++i];
            }
            // CreateDirectory does nothing when the folder already exists, so the same data folder
            // can be reused between runs.
            Directory.CreateDirectory(dataDir);

            UnityEngine.Screen.SetResolution(1280, 720, false);
            // Both paths are set before Scene.Build, so the game's scripts see them from the first
            // frame; AssetsPath finds src/Assets by walking up from the program's folder.
            Application.dataPath = Scene.AssetsPath();
            Application.persistentDataPath = dataDir;

            Scene.Build(app =>
            {
                foreach (var arg in args)
                {
                    var parts = arg.Split(new[] { '=' }, 2);
                    if (parts.Length < 2)
                        continue;
                    // Only public instance fields of App are matched. A bool field goes through
                    // bool.Parse, which throws on anything but true/false in any letter case.
                    // Every other field is given the raw string, so SetValue throws for a field
                    // that is not a string.
                    var field = app.GetType().GetField(parts[0], BindingFlags.Public | BindingFlags.Instance);
                    if (field == null)
                        Console.WriteLine("No App field " + parts[0]);
                    else if (field.FieldType == typeof(bool))
                        field.SetValue(app, bool.Parse(parts[1]));
                    else
                        field.SetValue(app, parts[1]);
                }
            });

            string line;
            // Engine.QuitRequested is checked before each read, so a command that makes the game
            // quit ends the loop without reading further input.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with '#' are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                // Each command is echoed before it runs, so its output and any "Refused" line
                // follow it in the transcript.
                Console.WriteLine("> " + line);
                if (!Run(line))
                    Console.WriteLine("Refused: " + line);
            }
            return 0;
        }

        /// <summary>
        /// Runs one command; false when it names nothing that can take it.
        /// </summary>
        private static bool Run(string line)
        {
            var words = line.Split(' ');
            var command = words[0];
            // rest keeps everything after the first space, inner spaces included: "tap Learn 2"
            // gives command "tap" and rest "Learn 2".
            var rest = words.Length > 1 ? line.Substring(command.Length + 1) : "";
            switch (command)
            {
                case "tap":
                {
                    // "tap Learn 2" strips 2 and taps the second reachable "Learn"; with no
                    // trailing number n is 1. A name whose last word is a number loses that word
                    // here.
                    var n = TakeNumber(ref rest, 1);
                    return Scene.Tap(rest, (int)n);
                }
                case "hold":
                {
                    // hold takes up to two trailing numbers, read from the end. "hold Find 3"
                    // gives last=3 and seconds=-1, so it holds the first Find for 3 s. "hold Find
                    // 3 2" holds the second Find for 3 s. With no numbers the hold time is -1, so
                    // Wait runs no frames between press and release.
                    var last = TakeNumber(ref rest, -1);
                    var seconds = TakeNumber(ref rest, -1);
                    if (seconds < 0)
                        return Scene.Hold(rest, last, 1);
                    return Scene.Hold(rest, seconds, (int)last);
                }
                case "type":
                {
                    var space = rest.IndexOf(' ');
                    // "type NAME TEXT": the name ends at the first space and the text keeps all
                    // that follows. A line with no text, or a rest starting with a space, is
                    // refused.
                    return space > 0 && Scene.Type(rest.Substring(0, space), rest.Substring(space + 1));
                }
                case "wait":
                    // "wait" with no number waits 0 s, which runs no frames.
                    Scene.Wait(TakeNumber(ref rest, 0));
                    return true;
                case "back":
                    Scene.Back();
                    return true;
                case "screen":
                    // Write, not WriteLine, because Screen already ends every object's line with a
                    // newline.
                    Console.Write(Scene.Screen());
                    return true;
            }
            // Any other command word is refused, and Main prints "Refused".
            return false;
        }

        /// <summary>
        /// Takes a number off the end of text, or gives the fallback when it does not end in one.
        /// </summary>
        private static float TakeNumber(ref string text, float fallback)
        {
            // Only the last space-separated word is tried. With no space, space is -1 and the
            // whole text is tried. "Find 3 2" gives 2 and leaves "Find 3"; "7" gives 7 and leaves
            // "". On failure text is unchanged. The invariant culture makes "1.5" parse whatever
            // the machine's locale.
            var space = text.LastIndexOf(' ');
            float number;
            if (!float.TryParse(text.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return fallback;
            text = space < 0 ? "" : text.Substring(0, space);
            return number;
        }
    }
}
