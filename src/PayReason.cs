/// <summary>
/// Named reasons a payment can be tagged with, from store to VIP.
/// </summary>
public enum PayReason
{
    STORE,
    Gift,
    Buy_Item,
    BuyItem,
    BUYPROP,
    purchaseProp,
    UPGRADE_ROLE,
    UPGRADE_ROLE_PROPERTY,
    Unlock_Weapon,
    Unlock_level,
    VIP,
    VIPUPGRADE,
    ONEKEY,
    BUY_MODEL
}
