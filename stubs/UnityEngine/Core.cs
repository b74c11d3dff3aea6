// Stand-in for the Unity engine's value types and services (Vector3, Color, Mathf, Debug,
// Application, PlayerPrefs, Resources, TextAsset, JsonUtility), reduced to what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Floor(float f) => MathF.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine("Log: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit() => Environment.Exit(0);
    }

    /// <summary>
    /// Kept in a file in the working directory, one "key&lt;tab&gt;value" line each, so a restart keeps them.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file_path = "PlayerPrefs.txt";

        static Dictionary<string, string> Read()
        {
            return File.Exists(file_path)
                ? File.ReadAllLines(file_path).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => pair[1])
                : new Dictionary<string, string>();
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(file_path, prefs.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static void DeleteAll() => File.Delete(file_path);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// The file of that name, whatever its extension, in Assets/Resources/; null if none.
        /// </summary>
        public static T Load<T>(string name) where T : TextAsset, new()
        {
            string file = Directory.GetFiles("Assets/Resources", name + ".*").FirstOrDefault();
            return file == null ? null : new T { text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
