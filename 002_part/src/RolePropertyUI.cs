using UnityEngine;

// the role property screen: one RolePropertyItem per property, the role's level and fight value
public class RolePropertyUI : MonoBehaviour
{
    public const string Name = "RolePropertyPanel";
    public static RolePropertyUI instance;
    public RolePropertyItem[] items;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel fightLabel;
    int roleId;
    int shownLevel;

    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener(UI_RolePropertyUpgradeEvent.EVENT_TYPE, OnPropertyUpgrade);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener(UI_RolePropertyUpgradeEvent.EVENT_TYPE, OnPropertyUpgrade);
    }

    public static void Show(int roleId)
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.Refresh(roleId < 100 ? roleId + 100 : roleId);
    }

    void Refresh(int roleId)
    {
        this.roleId = roleId;
        foreach (RolePropertyItem item in items)
            item.Init(roleId, item.propertyId, PayPos.PAY_POS);
        RefreshLabels();
    }

    void RefreshLabels()
    {
        RolePropertyConfig conf = RolePropertyManager.instance.GetRoleProperty(roleId);
        shownLevel = conf.GetRoleLevel();
        nameLabel.text = ItemManager.instance.GetItem(roleId).name;
        levelLabel.text = "LV." + conf.GetRoleLevel();
        fightLabel.text = "" + conf.FightValue;
    }

    // a new role level (XP stones) unlocks and uncaps the items
    void Update()
    {
        if (roleId > 0 && RolePropertyManager.instance.GetRoleProperty(roleId).GetRoleLevel() != shownLevel)
            Refresh(roleId);
    }

    void OnPropertyUpgrade(object sender, GameEvent evt)
    {
        if (gameObject.activeSelf) RefreshLabels();
    }

    public void OnAddExperience()
    {
        if (ItemManager.instance.GetItem(ItemID.XPStone).Count <= 0)
            UIManager.instance.ShowPanel(XPStoneBuyUI.Name, 900);
        else
            XPStoneUI.Show(false);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
