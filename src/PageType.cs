/// <summary>
/// Pages the level mode can open through ModelLevelInterface.ShowSpecialPage.
/// </summary>
public enum PageType
{
    Upgrade,
    Store,
    Equip,
    Weapon,
    RoleProperty,
    Electric,
    EquipGift
}
