// one player of the competition rank
public class ActivityRankItem
{
    public int userId;
    public string nickName;
    public int rank;
    public int score;
    public int avatarId;
    public int fightValue;
}
