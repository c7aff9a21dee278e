// Stand-in for Unity's PlayerPrefs: the keys live in PlayerPrefs.json in the data folder
// (Application.dataPath), written on every change and read again when the data folder changes.
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Setters and a successful DeleteKey rewrite the file. Getters check the JSON token type, so a
    /// string key read by GetInt gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        static string s_File;
        static JObject s_Prefs;

        static JObject Prefs
        {
            get
            {
                var file = Path.Combine(Application.dataPath, "PlayerPrefs.json");
                if (file != s_File) { s_File = file; s_Prefs = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject(); }
                return s_Prefs;
            }
        }

        static void Set(string key, JToken value)
        {
            Prefs[key] = value;
            Write();
        }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, s_Prefs.ToString());
        }

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") =>
            Prefs[key] is JValue v && v.Type == JTokenType.String ? (string)v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs[key] is JValue v && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Write(); }
    }
}
