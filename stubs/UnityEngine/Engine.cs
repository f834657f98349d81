// Stand-ins for Unity 4's Time, Screen, Application, Debug, PlayerPrefs and Resources. PlayerPrefs live in
// memory for the run; Resources are what the player registered; Screen is a fixed 800 x 480.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }

    public static class Time
    {
        internal const float frameTime = 1f / 60f;
        private static float _timeScale = 1;
        private static double _time;

        public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
        /// <summary>
        /// A fixed 1/60 second times timeScale, so every frame counts the same; Unity measures each
        /// frame's real length.
        /// </summary>
        public static float deltaTime { get { return frameTime * _timeScale; } }

        // El tiempo exacto, para Invoke y Destroy con demora aun con timeScale muy pequeno
        internal static double exact { get { return _time; } }

        internal static void advance() { _time += deltaTime; }
        internal static void reset() { _time = 0; _timeScale = 1; }
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Player.sceneName(); } }

        public static void LoadLevel(string name) { Player.loadLevel(name); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Player.quit();
        }

        /// <summary>
        /// Only prints the address here, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, where the ray shows in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private static T get<T>(string key, T defaultValue)
        {
            object v;
            return _values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key) { return get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return get(key, defaultValue); }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static float GetFloat(string key) { return get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return get(key, defaultValue); }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteAll() { _values.Clear(); }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            return _assets.TryGetValue(path, out asset) ? asset : null;
        }

        internal static void add(string path, Object asset) { _assets[path] = asset; }
    }
}
