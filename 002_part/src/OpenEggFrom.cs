public enum OpenEggFrom
{
    Normal,
    Weapon,
    Equip,
    TAO_TAO,
    ZHONG_SH_UI,
    weapon = Weapon,
}
