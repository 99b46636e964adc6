// Stand-in for UnityEngine's PlayerPrefs, Application and Screen: prefs live in a JSON file so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> _values;
        private static string _path;

        /// <summary>The prefs of the current data dir; reloads when GAME_DATA_DIR points elsewhere.</summary>
        private static Dictionary<string, int> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (path != _path)
                {
                    _path = path;
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(path))
                        : new Dictionary<string, int>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Unlike Unity, which keeps changes in memory until Save is called or the application
            // quits, this stub writes the whole file on every SetInt.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(Values));
        }
    }

    public static class Application
    {
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "triangle-fold");
    }

    public static class Screen
    {
        /// <summary>
        /// This size is fixed here, whereas Unity reports the actual screen resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }
}
