/// <summary>
/// The kinds of push offer; PushCardUI handles levelDgeree and vipUpgrade on their own and treats
/// every other kind as an item.
/// </summary>
public enum PushType
{
    buyRole,
    upgradeRole,
    buyEquipment,
    upgradeEquipment,
    upgradeWeapon,
    levelDgeree,
    vipUpgrade,
    roleProperty
}
