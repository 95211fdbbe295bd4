/// <summary>
/// One row of Online_Reward_Config, filled in by Online_Reward_Mananger's config load.
/// </summary>
public class OnlineRewardData
{
    public int id;
    public int onlineTime;
    public int itemId;
    public int num;
    public int priceID;
}
