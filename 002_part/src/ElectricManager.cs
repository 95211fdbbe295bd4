using System;

// Electric items got today, counted per tally id and restarted each day.
public class ElectricManager
{
    private static ElectricManager _instance;
    public static ElectricManager instance
    {
        get
        {
            if (_instance == null) _instance = new ElectricManager();
            return _instance;
        }
    }

    private const string DAY_KEY = "ElectricTodayDay";

    public void AddTodayGetCount(int id, int num)
    {
        PlayerUtils.Save("ElectricToday_" + id, GetTodayGetCount(id) + num);
    }

    public int GetTodayGetCount(int id)
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (PlayerUtils.GetString(DAY_KEY, "") != today)
        {
            for (int i = 7; i <= 11; i++) PlayerUtils.Save("ElectricToday_" + i, 0);
            PlayerUtils.Save(DAY_KEY, today);
        }
        return PlayerUtils.GetInt("ElectricToday_" + id, 0);
    }
}
