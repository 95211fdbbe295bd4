/// <summary>
/// Mission kinds valued 1 to 5, with None as 0.
/// </summary>
public enum RandomMissionType
{
    None = 0,
    Xiaobai = 1,
    TresureBox = 2,
    CoinBag = 3,
    PropItem = 4,
    PlayerRank = 5
}
