// values the server sends to tune the game; a missing one gives the built-in default
public class ServerData
{
    public static string GetStringParam(string key, string defaultValue)
    {
        return AldeniaManager.instance.aldeniaSDK.GetParam(key) ?? defaultValue;
    }

    public static bool isShowResurrectCloseBtn
    {
        get { return GetStringParam("isShowResurrectCloseBtn", "0") == "1"; }
    }
}
