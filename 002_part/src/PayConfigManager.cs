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
        return id == 0 ? new PayConfigItem() : null;
    }

    static void Load()
    {
        configs = new Dictionary<int, PayConfigItem>();
        foreach (TextAsset file in Resources.LoadAll<TextAsset>("config/pay"))
        {
            JsonData rows = JsonMapper.ToObject(file.text);
            for (int i = 0; i < rows.Count; i++)
            {
                JsonData row = rows[i];
                PayConfigItem item = new PayConfigItem();
                item.id = (int)Num(row, "id");
                item.priceInCoin = (int)Num(row, "priceInCoin");
                item.priceInDiamond = (int)Num(row, "priceInDiamond");
                item.priceInMoney = (float)Num(row, "priceInMoney");
                item.buyInFragmentId = (int)Num(row, "buyInFragmentId");
                item.priceInFragment = (int)Num(row, "priceInFragment");
                item.priceInLess = (int)Num(row, "priceInLess");
                configs[item.id] = item;
            }
        }
    }

    static double Num(JsonData row, string key)
    {
        if (!row.ContainsKey(key) || row[key] == null)
        {
            return 0;
        }
        JsonData v = row[key];
        if (v.IsInt) return (int)v;
        if (v.IsLong) return (long)v;
        if (v.IsDouble) return (double)v;
        if (v.IsString) return double.Parse((string)v, System.Globalization.CultureInfo.InvariantCulture);
        return 0;
    }
}
