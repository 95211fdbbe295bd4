/// <summary>
/// Prop ids: Shield and superShield share 3; missile and superBomb are 1300 and 1301.
/// </summary>
public enum PropType
{
    Magnet = 20,
    Shield = 3,
    StartRideShark = 21,
    DoubleCoin = 4,
    superShield = 3,
    missile=1300, //导弹
    superBomb=1301//超级炸弹
}
