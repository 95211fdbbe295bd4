/*
 * Singleton created on the first read of instance, whose constructor loads all
 * Online_Reward_Config rows into rewardDatas, so the config is read once per run.
 */
using System.Collections.Generic;

public class Online_Reward_Mananger
{
    private static Online_Reward_Mananger _instance;
    public static Online_Reward_Mananger instance
    {
        get
        {
            if (_instance == null) _instance = new Online_Reward_Mananger();
            return _instance;
        }
    }

    public List<OnlineRewardData> rewardDatas = new List<OnlineRewardData>();

    private Online_Reward_Mananger()
    {
        FileUtil.loadConfig("Online_Reward_Config", ref rewardDatas, null);
    }
}
