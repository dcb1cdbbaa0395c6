/*
 * Stand-in for Unity: vectors, colours, time, random numbers, the log, placeholder assets,
 * PlayerPrefs kept in a file, and JsonUtility handed on to System.Text.Json.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed here, while Unity measures deltaTime anew each frame.
        /// </summary>
        public static float deltaTime => 1f / 30; // Unity's default frame rate on phones
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public class Sprite : Object { }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Plays no frames: it remembers the clip last asked for.
    public class Animation : Component
    {
        string playing;
        public bool Play(string animation) { playing = animation; return true; }
        public bool IsPlaying(string name) => playing == name;
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size;
    }

    public enum TextAnchor { MiddleLeft }

    public static class Application
    {
        public static string persistentDataPath = Directory.GetCurrentDirectory();
    }

    // Kept in PlayerPrefs.json under Application.persistentDataPath, so a second start finds it.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> all => prefs ??= File.Exists(file)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static bool HasKey(string key) => all.ContainsKey(key);
        public static string GetString(string key) => all.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            all[key] = value;
            // Every SetString writes the file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllText(file, JsonSerializer.Serialize(all));
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties, which Unity's JsonUtility ignores.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
