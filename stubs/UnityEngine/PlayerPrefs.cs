// Stand-in for UnityEngine.PlayerPrefs: all keys live in one JSON file, prefs.json in
// Application.persistentDataPath (EngineLoop.DataPath), read on first use and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> int, float or string (the kind a Get must match, as in Unity)
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(EngineLoop.DataPath, "prefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject o)
                        foreach (var kv in o)
                        {
                            if (!(kv.Value is JsonObject e)) continue;
                            if (e["int"] != null) values[kv.Key] = (int)e["int"];
                            else if (e["float"] != null) values[kv.Key] = (float)e["float"];
                            else if (e["string"] != null) values[kv.Key] = (string)e["string"];
                        }
                }
                catch (Exception ex) { Console.Error.WriteLine("PlayerPrefs: cannot read " + FilePath + ": " + ex.Message); }
                return values;
            }
        }

        static void Write()
        {
            var o = new JsonObject();
            foreach (var kv in values)
                o[kv.Key] = kv.Value switch
                {
                    int i => new JsonObject { ["int"] = i },
                    float f => new JsonObject { ["float"] = f },
                    _ => new JsonObject { ["string"] = (string)kv.Value },
                };
            File.WriteAllText(FilePath, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
        static void Set(string key, object value) { Values[key] = value; Write(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        public static void Save() { _ = Values; Write(); }
    }
}
