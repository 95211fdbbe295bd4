public enum ItemID
{
    Diamond = 1,
    diamond = Diamond,
    DIAMOND = Diamond,
    Coin = 2,
    coin = Coin,
    // the coins earned in a run go straight to the coin count (LevelModelInterface)
    Coin_S = Coin,
    // prop items share their PropType value (PropItem spends (int)type, the HUD spends shield item 3)
    Magnet = 20,
    Sheild = 3,
    CleanBottle = 12,
    Dice = 13,
    XPStone = 950,
    CHALLENGE_CARD = 15,
    Toy = 16,
    ToyCard1 = 17,
    ToyCard2 = 18,
    ToyCard3 = 19,
    ToyCard4 = 25,
    // five electric items follow on: DIANLIANGLI + 0..4
    DIANLIANGLI = 30,
    LEVEL = 50,
    VIP = 803,
    Item_Buy_Equip_Package_ID = 810,
    Item_Buy_Automan_Package_ID = 811,
    // the fight gift sells the run's shields
    Item_Buy_Shield = Sheild,
    Item_Equip_0 = 1200,
}
