using System.Collections.Generic;
using UnityEngine;

public class LogSender
{
    public static List<string> intentPayInfos = new List<string>();

    // Keeps each purchase intent: reason, item, level, where from, pay position.
    public static void SaveIntentPayInfo(PayReason reason, int itemId, int level, int from, PayPos pos, string extra = "")
    {
        string info = reason + "," + itemId + "," + level + "," + from + "," + pos + "," + extra;
        intentPayInfos.Add(info);
        Debug.Log("IntentPay " + info);
    }
}
