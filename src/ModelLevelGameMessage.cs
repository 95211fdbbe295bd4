// One level of the level mode (a row of ModelLevelConfig).
public class ModelLevelGameMessage
{
    public int levelId;
    public string name;
    public LevelType levelType;
    public string target;
    // Points for one, two and three stars (seconds for TimeLimit levels, where less is better).
    public string stars;
    // The same after the level's degree has been bought.
    public string degreeStars;
    public int rewardItemId;
    public int rewardNum;

    public bool IsTimeLimit
    {
        get { return levelType == LevelType.TimeLimit; }
    }

    public int[] GetStarPoints(bool degreeBought)
    {
        string[] s = (degreeBought ? degreeStars : stars).Split(',');
        int[] points = new int[s.Length];
        for (int i = 0; i < s.Length; i++) points[i] = int.Parse(s[i]);
        return points;
    }

    public int GetStarNum(int point, bool degreeBought)
    {
        int num = 0;
        foreach (int p in GetStarPoints(degreeBought))
        {
            if (IsTimeLimit ? (point > 0 && point <= p) : point >= p) num++;
        }
        return num;
    }
}
