// Stand-in for the Joymeng CD-key SDK: answers from its own table (Resources/sdk/joymeng.json); each known key redeems once, the used keys kept in a file beside the saved data (PlayerPrefs.joymeng.json).
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public class JoymengSDK
{
    public System.Action<string, Dictionary<int, int>> onCDKeyResult;
    JsonData table;
    HashSet<string> used = new HashSet<string>();
    string file = PlayerPrefs.FileBeside("joymeng");

    public JoymengSDK()
    {
        if (File.Exists(file))
            used = new HashSet<string>(JsonMapper.ToObject<List<string>>(File.ReadAllText(file)));
    }

    JsonData Table
    {
        get
        {
            if (table == null)
                table = JsonMapper.ToObject(Resources.Load<TextAsset>("sdk/joymeng").text);
            return table;
        }
    }

    public bool IsCX()
    {
        return (bool)Table["isCX"];
    }

    public void getCDKeyData(string key)
    {
        Dictionary<int, int> items = null;
        JsonData keys = Table["keys"];
        if (keys.Keys.Contains(key) && used.Add(key))
        {
            File.WriteAllText(file, JsonMapper.ToJson(new List<string>(used)));
            items = new Dictionary<int, int>();
            foreach (JsonData row in keys[key])
                items[(int)row["id"]] = (int)row["num"];
        }
        if (onCDKeyResult != null)
            onCDKeyResult(key, items);
    }
}
