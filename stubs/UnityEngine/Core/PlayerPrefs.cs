// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine is not available here): a JSON file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonNode> s_values;
        static string s_file;

        static Dictionary<string, JsonNode> Values
        {
            get
            {
                // Read again when the data folder changed (tests point MINEBREAKER_DATA elsewhere).
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
                if (s_values != null && file == s_file) return s_values;
                s_file = file;
                s_values = new Dictionary<string, JsonNode>();
                if (File.Exists(s_file))
                {
                    JsonObject obj = JsonNode.Parse(File.ReadAllText(s_file)) as JsonObject;
                    if (obj != null)
                        foreach (KeyValuePair<string, JsonNode> p in obj)
                            s_values[p.Key] = p.Value?.DeepClone();
                }
                return s_values;
            }
        }

        // Forget the loaded values (tests that change the data folder).
        internal static void ResetCache()
        {
            s_values = null;
            s_file = null;
        }

        static void Set(string key, JsonNode value)
        {
            // Kept as parsed JSON, as if read back from the file.
            Values[key] = JsonNode.Parse(value.ToJsonString());
            // Every set writes the whole file at once, while Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, JsonValue.Create(value)); }
        public static void SetFloat(string key, float value) { Set(key, JsonValue.Create(value)); }
        public static void SetString(string key, string value) { Set(key, JsonValue.Create(value ?? "")); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out JsonNode n) && n is JsonValue v && v.TryGetValue(out int i) ? i : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            if (Values.TryGetValue(key, out JsonNode n) && n is JsonValue v && v.GetValueKind() == JsonValueKind.Number)
                return (float)v.GetValue<double>();
            return defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out JsonNode n) && n is JsonValue v && v.TryGetValue(out string s) ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            JsonObject obj = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> p in Values)
                obj[p.Key] = p.Value?.DeepClone();
            File.WriteAllText(s_file, obj.ToJsonString(new JsonSerializerOptions
            {
                WriteIndented = true,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            }));
        }
    }
}
