/// <summary>
/// Static button captions for the upgrade actions, readable from any UI.
/// </summary>
public class ButtonText
{
    public static string PushUpgrade = "升级";
    public static string OneKeyUpgradeEquipMent = "一键满级";
    public static string OneKeyUpgradeRole = "一键满级";
    public static string OneKeyUpgradeWeapon = "一键进化";
}
