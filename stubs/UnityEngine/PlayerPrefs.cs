// Stand-in for the Unity engine: PlayerPrefs, kept in <PlayerPrefs.Folder>/PlayerPrefs.json.
using System;
using System.Collections;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string sFolder = Environment.CurrentDirectory;
        static JsonData sData;

        // Stand-in only: the folder of the prefs file; setting it reloads the prefs from there.
        public static string Folder
        {
            get { return sFolder; }
            set { sFolder = value; sData = null; }
        }

        static string FilePath { get { return Path.Combine(sFolder, "PlayerPrefs.json"); } }

        static JsonData Data
        {
            get
            {
                if (sData == null)
                {
                    sData = File.Exists(FilePath) ? JsonMapper.ToObject(File.ReadAllText(FilePath)) : new JsonData();
                    sData.SetJsonType(JsonType.Object);
                }
                return sData;
            }
        }

        static JsonData Get(string key) { return HasKey(key) ? Data[key] : null; }

        public static bool HasKey(string key) { return ((IDictionary)Data).Contains(key); }
        /// <summary>
        /// Only Save writes the file. Unity also saves the prefs itself when the application quits,
        /// and nothing here does that.
        /// </summary>
        public static void Save() { Directory.CreateDirectory(sFolder); File.WriteAllText(FilePath, Data.ToJson()); }

        public static void SetString(string key, string value) { Data[key] = value; }
        public static void SetInt(string key, int value) { Data[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonData v = Get(key);
            return v != null && v.IsString ? (string)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonData v = Get(key);
            return v != null && v.IsInt ? (int)v : defaultValue;
        }
    }
}
