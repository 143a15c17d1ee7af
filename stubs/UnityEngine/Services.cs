// Stand-in for the Unity engine's static services: Time (a clock the host steps), Input (set by
// the host for one frame), Application, PlayerPrefs (in memory, saved to a file), Resources (files
// under the Resources folder beside the assembly), Debug, Screen and Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1; time = 0; deltaTime = 0; realtimeSinceStartup = 0; frameCount = 0; unscaledDeltaTime = 0;
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Only button 0 ever reports a press or release, whereas Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        internal static void EndFrame() { keysUp.Clear(); mouseDown = mouseUp = false; }
    }

    public enum SystemLanguage { English, Polish }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        /// <summary>Follows the current UI culture.</summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "pl" ? SystemLanguage.Polish : SystemLanguage.English;
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        /// <summary>
        /// The address is recorded and logged but not opened, unlike Unity, which hands it to the
        /// system browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Urls.Add(url); Debug.Log("[url] " + url); }
        public static void Quit() { PlayerPrefs.Save(); Engine.QuitRequested = true; Debug.Log("[quit]"); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();

        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        public static void Save() => File.WriteAllText(Engine.PrefsFile, JsonSerializer.Serialize(values.ToDictionary(
            p => p.Key, p => new[] { p.Value is float ? "f" : p.Value is int ? "i" : "s", Convert.ToString(p.Value, CultureInfo.InvariantCulture) })));

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(Engine.PrefsFile)) return;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Engine.PrefsFile)))
                values[p.Key] = p.Value[0] == "f" ? float.Parse(p.Value[1], CultureInfo.InvariantCulture)
                    : p.Value[0] == "i" ? int.Parse(p.Value[1], CultureInfo.InvariantCulture) : (object)p.Value[1];
        }
    }

    public static class Resources
    {
        /// <summary>The file under Resources at that path (either slash, any extension), else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string wanted = path.Replace('\\', '/');
            string file = Directory.Exists(root)
                ? Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                {
                    string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                    return rel.Substring(0, rel.Length - Path.GetExtension(rel).Length) == wanted;
                })
                : null;
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            if (typeof(T) == typeof(TextAsset)) return new TextAsset { name = name, text = File.ReadAllText(file) } as T;
            if (typeof(T) == typeof(AudioClip)) return new AudioClip(name, AudioClip.WavLength(File.ReadAllBytes(file))) as T;
            // The sprite holds only its name and no image data is read, unlike a sprite loaded by
            // Unity.
            if (typeof(T) == typeof(Sprite)) return new Sprite { name = name } as T;
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public enum ScreenOrientation { Portrait, Landscape }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        /// <summary>
        /// A fixed size that only swaps with orientation, whereas Unity reports the display's real
        /// resolution.
        /// </summary>
        public static Resolution currentResolution =>
            orientation == ScreenOrientation.Portrait ? new Resolution { width = 720, height = 1280 } : new Resolution { width = 1280, height = 720 };
    }

    public enum FullScreenMovieControlMode { CancelOnInput }
    public enum FullScreenMovieScalingMode { AspectFill }

    public static class Handheld
    {
        /// <summary>
        /// Only logs the path; Unity would play the movie.
        /// </summary>
        public static void PlayFullScreenMovie(string path, Color background, FullScreenMovieControlMode control, FullScreenMovieScalingMode scaling) =>
            Debug.Log("[movie] " + path);
    }
}
