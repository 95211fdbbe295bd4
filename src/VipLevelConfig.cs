// One VIP level (a row of VipConfig): the price to reach it, free revives a day, extra level reward in percent.
public class VipLevelConfig
{
    public int level;
    public int priceId;
    public int resurrectCount;
    public int rewardPercent;
}
