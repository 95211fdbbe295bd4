/*
 * Lists the release channel names the game compares against and reads the running channel once.
 * The first Channel access parses the Settings text asset under config with LitJson and caches its
 * channel field, so later reads return the cached value.
 */
using LitJson;
using UnityEngine;

// release channels the game tells apart; the running one comes from Resources/config/Settings.json
public class GameChannel
{
    public const string Test1142 = "Test1142";
    public const string UNTIL_CHANNEL_PLATFORM_iTunes = "iTunes";
    public const string UNTIL_CHANNEL_PLATFORM_APPLICATION = "application";
    public const string WANDOUJIA = "wandoujia";
    public const string WDJ = "wdj";
    public const string BrineNia = "brinenia";
    public const string TW = "tw";
    public const string TangyouCMCC = "tangyoucmcc";
    public const string ASTORE = "astore";
    public const string CI = "ci";
    public const string JM_COOKIE = "jm_cookie";
    public const string quickgame15 = "quickgame15";

    static string channel;

    public static string Channel
    {
        get
        {
            if (channel == null)
            {
                TextAsset t = Resources.Load<TextAsset>("config/Settings");
                // The cast requires the channel field to be a JSON string.
                channel = (string)JsonMapper.ToObject(t.text)["channel"];
            }
            return channel;
        }
    }
}
