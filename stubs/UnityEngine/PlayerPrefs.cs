// Stand-in for the Unity engine (PlayerPrefs): kept in one JSON file, read at boot and written by Save().
// The host and the tests choose the file (Engine.Boot's prefsPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_Path;

        internal static void Open(string path)
        {
            s_Path = path;
            s_Values.Clear();
            if (path == null || !File.Exists(path)) return;
            string text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (JsonProperty p in JsonDocument.Parse(text).RootElement.EnumerateObject())
            {
                JsonElement v = p.Value;
                string type = v.GetProperty("type").GetString();
                JsonElement value = v.GetProperty("value");
                s_Values[p.Name] = type == "int" ? value.GetInt32() : type == "float" ? (object)value.GetSingle() : value.GetString();
            }
        }

        /// <summary>
        /// Only this call writes the file, unlike Unity, which also saves PlayerPrefs when the
        /// application quits. Before Open has set a path, it does nothing.
        /// </summary>
        public static void Save()
        {
            if (s_Path == null) return;
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var kv in s_Values)
                    {
                        w.WriteStartObject(kv.Key);
                        switch (kv.Value)
                        {
                            case int i: w.WriteString("type", "int"); w.WriteNumber("value", i); break;
                            case float f: w.WriteString("type", "float"); w.WriteNumber("value", f); break;
                            default: w.WriteString("type", "string"); w.WriteString("value", (string)kv.Value); break;
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                string dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(s_Path, stream.ToArray());
            }
        }

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void DeleteKey(string key) { s_Values.Remove(key); }

        public static void SetInt(string key, int value) { s_Values[key] = value; }

        public static void SetFloat(string key, float value) { s_Values[key] = value; }

        public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

        // A key stored as another type reads as the default, as in the engine.
        public static int GetInt(string key, int defaultValue = 0) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

        public static float GetFloat(string key, float defaultValue = 0f) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }
}
