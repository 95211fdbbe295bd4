/// <summary>
/// Sound cues numbered contiguously from StartGame at 0 to EnterRainbow at 9.
/// </summary>
public enum MusicType
{
    StartGame = 0,
    ScrollLeft =1,
    ScrollRight =2,
    Hurt = 3,
    GiftBag =4 ,
    Resurrect = 5,
    Die = 6,
    Upgrade = 7,
    UpgradeMax = 8,
    EnterRainbow=9
}
