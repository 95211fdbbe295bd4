/// <summary>
/// Reward display origins: normal is 1, resultPanel is 2; no member is 0.
/// </summary>
public enum EnterRewardShowFrom
{
    normal=1,
    resultPanel=2
}
