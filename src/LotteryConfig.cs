// one row of the LotteryConfig data file: what a prize of the normal egg (a LotteryType name) grants
public class LotteryConfig
{
    public string type;
    public int itemId;
    public int count;
}
