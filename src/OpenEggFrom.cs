public enum OpenEggFrom
{
    Normal,
    Weapon,
    Equip,
    // the activity entry's difficulty choice goes back to the activity, as the weapon source does
    TAO_TAO = Weapon,
    ZHONG_SH_UI,
    weapon = Weapon,
}
