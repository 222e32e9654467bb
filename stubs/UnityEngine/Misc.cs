// Stand-in for Unity's small static services (time, screen, application, log, input) and attributes this game uses.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Set by Engine.Step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>
    /// Quit and OpenURL print what they would do; the paths are set by the host.
    /// </summary>
    public static class Application
    {
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

        /// <summary>
        /// Where PlayerPrefs are saved; while null they are kept in memory only.
        /// </summary>
        public static string persistentDataPath { get; set; }

        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message != null ? message.ToString() : "Null");
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + (message != null ? message.ToString() : "Null"));
        }
    }

    public static class QualitySettings
    {
        public static void DecreaseLevel()
        {
        }
    }

    public static class Input
    {
        /// <summary>
        /// True during the frame after Engine.PressKey(key).
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.IsKeyDown(key);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Marks a private field that Instantiate copies, as it does public ones.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
