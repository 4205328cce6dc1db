// Stand-in for UnityEngine.PlayerPrefs: kept in the file named by PLAYERPREFS_FILE (default ~/.playerprefs.json), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_strFile;

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    Load();
                }
                return s_Values;
            }
        }

        // 文件里每个值带类型前缀：i: 整数，f: 浮点，s: 字符串
        internal static void Load()
        {
            s_strFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (string.IsNullOrEmpty(s_strFile))
            {
                s_strFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs.json");
            }
            s_Values = new Dictionary<string, object>();
            if (!File.Exists(s_strFile))
            {
                return;
            }
            Dictionary<string, string> saved = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(s_strFile));
            foreach (KeyValuePair<string, string> kv in saved)
            {
                string v = kv.Value.Substring(2);
                switch (kv.Value[0])
                {
                    case 'i':
                        s_Values[kv.Key] = int.Parse(v, CultureInfo.InvariantCulture);
                        break;
                    case 'f':
                        s_Values[kv.Key] = float.Parse(v, CultureInfo.InvariantCulture);
                        break;
                    default:
                        s_Values[kv.Key] = v;
                        break;
                }
            }
        }

        static void Save()
        {
            Dictionary<string, string> saved = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> kv in s_Values)
            {
                if (kv.Value is int)
                {
                    saved[kv.Key] = "i:" + ((int)kv.Value).ToString(CultureInfo.InvariantCulture);
                }
                else if (kv.Value is float)
                {
                    saved[kv.Key] = "f:" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    saved[kv.Key] = "s:" + kv.Value;
                }
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(s_strFile));
            Directory.CreateDirectory(dir);
            File.WriteAllText(s_strFile, JsonSerializer.Serialize(saved));
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change is written to disk at once. Unity keeps changes in memory and writes
            // them on PlayerPrefs.Save or when the application quits.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return Get(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
