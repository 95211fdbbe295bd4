using System;

// Electric items got today, counted per tally id; a count from an earlier day reads as 0.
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

    private static string Today
    {
        get { return DateTime.Now.ToString("yyyyMMdd"); }
    }

    public void AddTodayGetCount(int id, int num)
    {
        int count = GetTodayGetCount(id) + num;
        PlayerUtils.Save("ElectricDay_" + id, Today);
        PlayerUtils.Save("ElectricToday_" + id, count);
    }

    public int GetTodayGetCount(int id)
    {
        return PlayerUtils.GetString("ElectricDay_" + id, "") == Today ? PlayerUtils.GetInt("ElectricToday_" + id, 0) : 0;
    }
}
