using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Assets.Scripts;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one scene per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the game as the example does: the same scene, a fresh options folder, and what the
    /// game prints collected.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        private readonly TextWriter _console = Console.Out;
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "colors-tests", Guid.NewGuid().ToString("N"));
        private int _read;

        /// <summary>
        /// The engine prints a script's exception and goes on, as Unity does; the test fails on
        /// any other than this one.
        /// </summary>
        protected string ExpectedError;

        protected GameTest()
        {
            Engine.Reset();
            Directory.CreateDirectory(DataDir);
            UnityEngine.Screen.SetResolution(1280, 720, false);
            Application.dataPath = Scene.AssetsPath();
            Application.persistentDataPath = DataDir;
            Console.SetOut(_output);
        }

        /// <summary>
        /// Starts the game with no news unless configure asks for it, so that no news server on
        /// this machine gets in the way.
        /// </summary>
        protected static App Start(Action<App> configure = null)
        {
            return Scene.Build(app =>
            {
                app.NewsNotify = false;
                if (configure != null) configure(app);
            });
        }

        /// <summary>
        /// What the game printed since the last call.
        /// </summary>
        protected string Printed()
        {
            var text = _output.ToString();
            var since = text.Substring(_read);
            _read = text.Length;
            return since;
        }

        /// <summary>
        /// The words after prefix in the names on screen, e.g. the colours of "ButtonFind red".
        /// </summary>
        protected static List<string> OnScreen(string prefix)
        {
            var found = new List<string>();
            foreach (Match match in Regex.Matches(Scene.Screen(), "^ *" + prefix + " (\\w+)", RegexOptions.Multiline))
                found.Add(match.Groups[1].Value);
            return found;
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Directory.Delete(DataDir, true);
            foreach (Match error in Regex.Matches(_output.ToString(), "^Error: ([\\w.]+Exception)", RegexOptions.Multiline))
                Assert.Equal(ExpectedError, error.Groups[1].Value);
        }
    }
}
