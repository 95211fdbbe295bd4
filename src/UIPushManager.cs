using System.Collections.Generic;

public class UIPushManager
{
    private static UIPushManager _instance;
    public static UIPushManager instance
    {
        get
        {
            if (_instance == null) _instance = new UIPushManager();
            return _instance;
        }
    }

    private List<PushMessage> pushs = new List<PushMessage>();

    private UIPushManager()
    {
        FileUtil.loadConfig("PushMessageConfig", ref pushs, null);
    }

    // The offer for a level at a place (1 the level show panel, 2 the result panel); null when none.
    public PushMessage GetPushMessage(int levelId, int position)
    {
        foreach (PushMessage p in pushs)
        {
            if (p.levelId == levelId && p.position == position) return p;
        }
        return null;
    }
}
