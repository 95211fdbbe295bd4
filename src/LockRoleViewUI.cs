/*
 * Alert panel for a role the player doesn't own: Show fills the shared instance with the role id,
 * where the player came from, the role's name and its unlock price. Buying pays with that same
 * unlock price row; starting with the owned role closes the panel and passes the stored origin on
 * to RolesUI.
 */
using UnityEngine;

// shown when the chosen role is not owned: buy it, or start with the role last played
public class LockRoleViewUI : MonoBehaviour
{
    public const string Name = "LockRoleAlertView";
    public static LockRoleViewUI instance;
    public UILabel nameLabel;
    public PriceItem price;
    int roleId;
    EnterLockRoleRrom from;

    void Awake()
    {
        instance = this;
    }

    public static void Show(int roleId, EnterLockRoleRrom from)
    {
        // Placed 100 above the current top panel so it covers whatever opened it.
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 100);
        instance.roleId = roleId;
        instance.from = from;
        instance.nameLabel.text = ItemManager.instance.GetItem(roleId).name;
        instance.price.Refresh(PayTools.GetPrice(RoleManager.instance.getRoleAttr(roleId).unlockPayConfigId));
    }

    public void OnBuy()
    {
        PayTools.BuyItem(roleId, RoleManager.instance.getRoleAttr(roleId).unlockPayConfigId, 1, PayPos.RolesUI_BuyMyself);
    }

    public void OnStartWithOwnRole()
    {
        OnClose();
        RolesUI.instance.StartGameDontChangeRole(from);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, true);
    }
}
