/*
 * A level's completion record, kept as an underscore-joined string and ordered by level number
 * alone.
 */
using System;

// Saved as "level_stars_bestScore_canChallenge(0/1)".
public class ModelLevelCompleteMessage : IComparable<ModelLevelCompleteMessage>
{
    public int Level;
    public int StarNum;
    public int BestScore;
    public bool CanChallenge;

    public ModelLevelCompleteMessage(int level, bool canChallenge)
    {
        Level = level;
        CanChallenge = canChallenge;
    }

    public ModelLevelCompleteMessage(string saved)
    {
        // Needs four parts; "3_2_1500_1" gives level 3, 2 stars, best score 1500, can challenge.
        string[] s = saved.Split('_');
        Level = int.Parse(s[0]);
        StarNum = int.Parse(s[1]);
        BestScore = int.Parse(s[2]);
        CanChallenge = s[3] == "1";
    }

    public override string ToString()
    {
        return Level + "_" + StarNum + "_" + BestScore + "_" + (CanChallenge ? 1 : 0);
    }

    public int CompareTo(ModelLevelCompleteMessage other)
    {
        // Stars and score play no part, so two records of one level compare equal.
        return Level.CompareTo(other.Level);
    }
}
