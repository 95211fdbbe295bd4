using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

// config lists as LitJson files in Resources/config/<name>.json beside the program
public class FileUtil
{
    public delegate void OnConfigUpdate(string cfgName);

    static Dictionary<string, List<OnConfigUpdate>> updates = new Dictionary<string, List<OnConfigUpdate>>();

    static string PathOf(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, "Resources", "config", name + ".json");
    }

    // fills list from the file (left as it is when there is none); onUpdate runs when the file is rewritten
    public static void loadConfig<T>(string name, ref List<T> list, OnConfigUpdate onUpdate, bool remote = true)
    {
        if (onUpdate != null)
        {
            if (!updates.TryGetValue(name, out var list2)) updates[name] = list2 = new List<OnConfigUpdate>();
            if (!list2.Contains(onUpdate)) list2.Add(onUpdate);
        }
        string path = PathOf(name);
        if (File.Exists(path)) list = JsonMapper.ToObject<List<T>>(File.ReadAllText(path));
    }

    public static void writeConfigToFile<T>(string name, T data, bool prettyPrint)
    {
        JsonWriter writer = new JsonWriter();
        writer.PrettyPrint = prettyPrint;
        JsonMapper.ToJson(data, writer);
        Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
        File.WriteAllText(PathOf(name), writer.ToString());
        if (updates.TryGetValue(name, out var list))
            foreach (OnConfigUpdate cb in list.ToArray()) cb(name);
    }
}
