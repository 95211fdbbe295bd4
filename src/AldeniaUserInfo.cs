// one row of the score rank
public class AldeniaUserInfo
{
    public int userId;
    public int rank;
    public string score;
    public string nickName;
}
