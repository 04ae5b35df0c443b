// Stand-in for the Unity engine's player services: Time, Input (fed by the host's commands),
// Random, Application, Screen, SystemInfo (the device id, made once and kept in GAME_DATA_DIR),
// Debug, PlayerPrefs (a file under GAME_DATA_DIR) and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape, Return, Space }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static Touch? touch;

        internal static void Reset()
        {
            down.Clear();
            up.Clear();
            pressed.Clear();
            touch = null;
        }

        /// <summary>The host: the key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>The host: finger 0 is on the screen at this position, or lifted (null).</summary>
        public static void SetTouch(Vector2? position, TouchPhase phase = TouchPhase.Began)
        {
            touch = position.HasValue ? new Touch { position = position.Value, phase = phase } : (Touch?)null;
        }

        internal static void BeginFrame()
        {
            up = down;
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key) && !down.Contains(key);
        public static int touchCount => touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (!touch.HasValue || index != 0) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = 60;
        public static bool isQuitting { get; private set; }
        public static TextWriter output = Console.Out;
        public static void OpenURL(string url) => output.WriteLine("open URL " + url);
        public static void Quit()
        {
            PlayerPrefs.Save();
            isQuitting = true;
        }
        public static void ResetQuit() => isQuitting = false;
    }

    public static class Screen
    {
        public static int width => 640;
        public static int height => 960;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(PlayerPrefs.DataFolder, "device-id");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(PlayerPrefs.DataFolder);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();

        /// <summary>The folder for saved data: the setting GAME_DATA_DIR, else the working folder.</summary>
        public static string DataFolder => Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? ".";
        static string FilePath => Path.Combine(DataFolder, "PlayerPrefs.json");

        internal static void Reload()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static void Save()
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object value) => JsonSerializer.Serialize(value, value.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
