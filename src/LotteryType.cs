/// <summary>
/// Magnet, Shield and RideShark are 1 to 3; Debris1 to Debris10 fill 4 to 13; Coin and Diamond are
/// 20 and 21.
/// </summary>
public enum LotteryType
{
    Magnet = 1,
    Shield = 2,
    RideShark = 3,
    Coin = 20,
    Diamond = 21,
    Debris1 = 4,
    Debris2 = 5,
    Debris3 = 6,
    Debris4 = 7,
    Debris5 = 8,
    Debris6 = 9,
    Debris7 = 10,
    Debris8 = 11,
    Debris9 = 12,
    Debris10 = 13,
    
}
