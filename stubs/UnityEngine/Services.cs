// Stand-in for the Unity engine's static services (not Unity's code): time, input, saved
// settings, the log, and the device calls, which only write what they would do to the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    /// <summary>Kept in memory; Engine.Reset clears it.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Engine.log.Add("" + message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address, where Unity's OpenURL opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
        /// <summary>
        /// Ignores the colour and control mode and only logs the path, where Unity plays the movie.
        /// </summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => Debug.Log("Play movie: " + path);
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientLight;
    }

    public static class QualitySettings
    {
        static int level;
        public static int vSyncCount, antiAliasing;
        /// <summary>
        /// Ignores applyExpensiveChanges and leaves vSyncCount and antiAliasing as they are, where
        /// Unity applies the chosen level's values to them.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded here, so nothing is unloaded.</summary>
        public static void UnloadUnusedAssets() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>A load happens at the start of the next frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
