/*
 * Shows one role's property screen: Show opens the panel, and Refresh re-initialises every item
 * for the role and then sets the labels. Update polls every frame. A changed role level triggers a
 * full Refresh; otherwise only the labels are rewritten, which keeps the fight value current after
 * each step. Show relies on Awake having set instance when ShowPanel activates the panel.
 */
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
    }

    public static void Show(int roleId)
    {
        UIManager.instance.ShowPanel(Name, 0);
        // Ids below 100 are shifted just as RolePropertyManager does, so item and config lookups
        // use the role's item id.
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
        levelLabel.text = "LV." + shownLevel;
        fightLabel.text = "" + conf.FightValue;
    }

    // a new role level (XP stones) unlocks and uncaps the items; fight value grows with each step
    void Update()
    {
        if (RolePropertyManager.instance.GetRoleProperty(roleId).GetRoleLevel() != shownLevel)
            Refresh(roleId);
        else
            RefreshLabels();
    }

    public void OnAddExperience()
    {
        // With no XP stones, the buy panel opens at depth 900 above this screen.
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
