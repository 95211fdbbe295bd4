using UnityEngine;

// the game's saved values by G_DataType, kept in PlayerPrefs
public class GameDataManager
{
    static string Key(G_DataType type) { return "G_DataType." + type; }

    // cached is not used: values are always read from PlayerPrefs
    public static int getVali(G_DataType type, bool cached = true)
    {
        // a player with nothing saved is in the novice process until the tutorial ends
        return PlayerPrefs.GetInt(Key(type), type == G_DataType.NOVICEPROCESS ? 1 : 0);
    }

    public static float getValf(G_DataType type)
    {
        return PlayerPrefs.GetFloat(Key(type), 0f);
    }

    public static void setVal(G_DataType type, int value)
    {
        PlayerPrefs.SetInt(Key(type), value);
        PlayerPrefs.Save();
    }

    public static void setVal(G_DataType type, float value)
    {
        PlayerPrefs.SetFloat(Key(type), value);
        PlayerPrefs.Save();
    }

    public static void addVal(G_DataType type, int num)
    {
        setVal(type, getVali(type) + num);
    }

    // tally of the items spent in play
    public static void addCostItem(ItemID id, int num)
    {
        string key = "G_CostItem." + (int)id;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + num);
        PlayerPrefs.Save();
    }

    // the selected role's item id (100 when none was selected yet)
    public static int getCurrentRoleId()
    {
        int id = getVali(G_DataType.selectedRoleID);
        return id < 100 ? 100 : id;
    }

    public static int getCurrentRoleIndex()
    {
        return getCurrentRoleId() - 100;
    }

    public static string getCurrentChannel()
    {
        return GameChannel.Channel;
    }
}
