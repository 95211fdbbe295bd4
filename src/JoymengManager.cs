/*
 * Creates the CD-key SDK object and handles its redeem result. A null item map shows a failure
 * tip. Otherwise every id and amount is granted through ItemManager, and one tip lists each grant
 * on its own line.
 */
using UnityEngine;
using System.Collections.Generic;

// Holds the CD-key SDK and grants what a redeemed code gives.
public class JoymengManager
{
    public static JoymengManager instance;
    public JoymengSDK joymengSDK;

    public JoymengManager()
    {
        joymengSDK = new JoymengSDK();
        joymengSDK.onCDKeyResult = OnCDKeyResult;
    }

    void OnCDKeyResult(string key, Dictionary<int, int> items)
    {
        if (items == null)
        {
            UIManager.instance.showAlertTip("兑换码无效");
            return;
        }
        string text = "兑换成功";
        foreach (KeyValuePair<int, int> kv in items)
        {
            ItemManager.instance.AddItem(kv.Key, kv.Value);
            text += "\n" + ItemManager.instance.GetItem(kv.Key).name + "x" + kv.Value;
        }
        UIManager.instance.showAlertTip(text);
    }
}
