/*
 * Loads every JSON price list under Resources/config/pay into one id-keyed table on the first
 * lookup; a later row with the same id replaces an earlier one.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PayConfigManager
{
    static Dictionary<int, PayConfigItem> configs;

    // Price rows from every Resources/config/pay/*.json; id 0 is the free price.
    public static PayConfigItem getPayConfig(int id)
    {
        if (configs == null)
        {
            Load();
        }
        PayConfigItem item;
        if (configs.TryGetValue(id, out item))
        {
            return item;
        }
        // Any other unknown id returns null, which PayTools logs.
        return id == 0 ? new PayConfigItem() : null;
    }

    static void Load()
    {
        configs = new Dictionary<int, PayConfigItem>();
        foreach (TextAsset file in Resources.LoadAll<TextAsset>("config/pay"))
            foreach (PayConfigItem item in JsonMapper.ToObject<List<PayConfigItem>>(file.text))
                configs[item.id] = item;
    }
}
