// Stand-in for the Unity engine (UnityEngine): time, screen, input, application, resources, saved
// preferences (kept in memory) and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 and writable, while Unity reports the real screen's size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Input
    {
        /// <summary>The device's tilt, set by the host.</summary>
        public static Vector3 acceleration;
        public static bool compensateSensors;
    }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>This is no editor build.</summary>
        public static bool isEditor { get { return false; } }
        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.levelToLoad = index; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            Object asset = Engine.assetLoader == null ? null : Engine.assetLoader(path, type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Also counts the error in Engine.errors, which Unity's Debug does not do.
        /// </summary>
        public static void LogError(object message) { Engine.errors++; Console.Error.WriteLine(message); }
        public static void LogException(Exception e) { Engine.errors++; Console.Error.WriteLine(e); }
    }
}
