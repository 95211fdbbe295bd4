// What the level show panel displays before a level starts.
public class ModelLevelShowMessage
{
    public int levelId;
    public string name;
    public string target;
    public int starNum;
    public int[] starPoints;
    public bool isTimeLimit;
    public int vipLevel;
    public int vipRewardNum;
}
