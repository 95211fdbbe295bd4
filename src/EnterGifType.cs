/// <summary>
/// Two entry kinds, fight (1) and family (2); no member is 0.
/// </summary>
public enum  EnterGifType
{
    fight = 1,
    family=2
}
