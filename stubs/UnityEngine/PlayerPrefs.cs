// Stand-in for the Unity engine: PlayerPrefs kept in one JSON file ($GAME_PREFS_FILE, else PlayerPrefs.json next to the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    class Data
    {
        public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
    }

    static Data data;
    static string file;
    static readonly JsonSerializerOptions opts = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

    // re-reads the file (tests set GAME_PREFS_FILE, then call this)
    public static void Reload()
    {
        file = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
        if (string.IsNullOrEmpty(file)) file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file)) ?? new Data() : new Data();
    }

    static Data D { get { if (data == null) Reload(); return data; } }

    // a file beside the saved data, named after it (PlayerPrefs.json gives PlayerPrefs.<name>.json): the server stand-ins keep their state there
    public static string FileBeside(string name)
    {
        if (data == null) Reload();
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
        return Path.ChangeExtension(file, name + ".json");
    }

    // written at once, so progress lasts even when the program just ends
    public static void Save()
    {
        Data d = D;
        string dir = Path.GetDirectoryName(Path.GetFullPath(file));
        if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(file, JsonSerializer.Serialize(d, opts));
    }

    static void Remove(string key) { D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key); }

    public static void SetInt(string key, int value) { Remove(key); D.ints[key] = value; Save(); }
    public static void SetFloat(string key, float value) { Remove(key); D.floats[key] = value; Save(); }
    public static void SetString(string key, string value) { Remove(key); D.strings[key] = value; Save(); }
    public static int GetInt(string key, int defaultValue = 0) { int v; return D.ints.TryGetValue(key, out v) ? v : defaultValue; }
    public static float GetFloat(string key, float defaultValue = 0f) { float v; return D.floats.TryGetValue(key, out v) ? v : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { string v; return D.strings.TryGetValue(key, out v) ? v : defaultValue; }
    public static bool HasKey(string key) => D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key);
}
