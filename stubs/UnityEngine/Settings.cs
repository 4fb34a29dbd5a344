// Stand-ins for Unity's PlayerPrefs, Screen, QualitySettings, Cursor and Application: they keep what the
// game sets so that its effect can be read. PlayerPrefs live in memory; Save() writes them to the file
// that the host names, and Load reads that file back at the next start (the Screen's mode and resolution
// with them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => p.Value switch
            {
                int i => "int\t" + p.Key + "\t" + i.ToString(CultureInfo.InvariantCulture),
                float f => "float\t" + p.Key + "\t" + f.ToString("R", CultureInfo.InvariantCulture),
                _ => "string\t" + p.Key + "\t" + Uri.EscapeDataString((string)p.Value),
            }));
        }

        // Host: names the file that Save() writes and reads back what it holds.
        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[parts[1]] = parts[0] switch
                {
                    "int" => int.Parse(parts[2], CultureInfo.InvariantCulture),
                    "float" => float.Parse(parts[2], CultureInfo.InvariantCulture),
                    _ => (object)Uri.UnescapeDataString(parts[2]),
                };
        }

        internal static void Reset() => Load(null);
    }

    public struct Resolution
    {
        public int width, height;
    }

    // Unity's player keeps the screen's mode and resolution from one run to the next by itself, under its
    // own keys in the preferences' file.
    public static class Screen
    {
        public static bool fullScreen
        {
            get => PlayerPrefs.GetInt("Screenmanager Fullscreen mode", 1) != 3;
            set => PlayerPrefs.SetInt("Screenmanager Fullscreen mode", value ? 1 : 3);
        }

        public static Resolution currentResolution => new Resolution
        {
            width = PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920),
            height = PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080),
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        internal static void Reset() => level = 5;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        // Unity saves the preferences when the player quits.
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.QuitRequested = true;
        }
    }

    internal static class Settings
    {
        internal static void Reset()
        {
            QualitySettings.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            AudioListener.volume = 1;
        }
    }
}
