// What gameOverAndGetReward settled for one run of a level.
public class GameOverMessage
{
    public int levelId;
    public int score;
    public int starNum;
    public bool isTimeLimit;
    public int rewardItemId;
    public int rewardNum;
    public int vipRewardNum;
}
