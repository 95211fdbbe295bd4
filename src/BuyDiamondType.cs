/// <summary>
/// Seven diamond purchase options, indexed 0 to 6 in declaration order.
/// </summary>
public enum BuyDiamondType 
{
    Type_2_d20 = 0,
    Type_6_d70 =1,
    Type_12_d180 =2,
    Type_d20_shark2 =3,
    Type_d20_magnet4 = 4,
    Type_d20_shield4 = 5,
    Type_30_d600 = 6
}
