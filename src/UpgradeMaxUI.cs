/*
 * Shows a panel that upgrades one role straight to max level and previews that role on a boat. The
 * static Show opens the panel through UIManager and then fills it through the static instance that
 * Awake sets, so ShowPanel must have created the panel before ShowPage runs. ShowPage finds the
 * role's item, fills two labels from the role's attributes, and calls Flush, which puts a fresh
 * role model on the "Boat" child of LeftArea. From Awake until OnDestroy the panel listens for
 * "ItemUpgradeEvent": it closes once the shown role reaches max level and otherwise redraws the
 * model.
 */
using UnityEngine;
using System;

/// <summary>
/// 一键升级界面
/// </summary>
public class UpgradeMaxUI : MonoBehaviour
{
    public const string Name = "OneKeyFullLevelPanel";
    /// <summary>
    /// Set in Awake and read by Show; it points at the most recently woken panel.
    /// </summary>
    public static UpgradeMaxUI instance;

    public Transform LeftArea;
    private GameObject boat;
    public int roleId;
    private Item mRole;
    private GameObject roleModel;
    public UILabel maxCoinAttrLabel;
    public UILabel maxPropAttrLabel;
	
    public static void Show(int roleId, int depth = 0)
    {
        UIManager.instance.ShowPanel(Name,depth);
        instance.ShowPage(roleId);
    }

    private void ShowPage(int roleId)
    {
        // The field keeps the id as passed, and only the local copy is raised by 100 for the item
        // lookup. For example, 3 stores 3 here but reads item 103.
        this.roleId = roleId;
        //v1.4 bugfix暂时不改动gamedatamanager那边写法
        if (roleId < 100)
        {
            roleId += 100; 
        }
        mRole = ItemManager.instance.GetItem(roleId);
        // The labels read the attributes of the role this page shows.
        ShowUserMaxAttr();
        Flush();       
    }

    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    void OnEnable()
    {
        MusicManager.instance.PlayUpgradeMax();
    }

    void Flush()
    {         
        // The boat child is looked up once and cached, so later Flush calls reuse it.
        if (!boat)
        {
            boat = LeftArea.FindChild("Boat").gameObject;
        }
        AddRoleOnBoat(boat.transform, LTUIInterface.instance.GetRoleMaxLevel());
    }

    private void ShowUserMaxAttr()
    {
        RoleAttr ra = RoleManager.instance.getRoleAttr(roleId);
        string finalAtr = ra.attr5;
        // attr5 is a comma list whose first entry goes to the coin label and second to the prop
        // label; for example "a,b" shows "a" and "b". An empty string clears both labels.
        if (!finalAtr.Equals(""))
        {
            string[] allAtr = finalAtr.Split(',');
            maxCoinAttrLabel.text = allAtr[0];
            maxPropAttrLabel.text = allAtr[1];
        }
        else {
            maxCoinAttrLabel.text = "";
            maxPropAttrLabel.text = "";
        }
        
    }

    private void AddRoleOnBoat(Transform boat, int level)
    {
        // The previous model is destroyed first, so repeated Flush calls leave only one model on
        // the boat.
        if (roleModel != null)
            GameObject.Destroy(roleModel);
     
        roleModel = RoleManager.instance.getRoleModel(roleId);
        roleModel.SendMessage("createSkateBoard", level, SendMessageOptions.DontRequireReceiver);
        roleModel.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        // The int overload of Random.Range excludes its maximum, so the idle animation index is 1
        // or 2.
        roleModel.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3));
        if (roleModel != null)
        {
            AddRoleOnBoatPos(roleModel, boat.transform);
        }
    }

    private void AddRoleOnBoatPos(GameObject role, Transform pos)
    {
        role.transform.parent = pos;
        role.transform.localPosition = Vector3.zero;
        role.transform.localRotation = Quaternion.identity;
        role.transform.localScale = Vector3.one;

        Renderer[] renderers = role.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers)
        {
            // Every renderer in the model is moved to the "UI" layer, so the model shares the
            // panel's layer.
            r.gameObject.layer = LayerMask.NameToLayer("UI");
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }

    public void OnMaxUpgrade()
    {
        Item i = ItemManager.instance.GetItem(roleId);
        // Logs the pay intent before the level check, so it is logged even when the role is
        // already at max.
        LogSender.SaveIntentPayInfo(PayReason.UPGRADE_ROLE, i.itemId, i.Level, 3, PayPos.ROLE_UPGRADE_UI, "");
        // Below max level it pays the one-key price up to the max; the upgrade event then closes the panel.
        if (i.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            PayTools.UpgradeMaxLevel(i.itemId, LTUIInterface.instance.GetRoleMaxLevel(), RoleManager.instance.getRoleAttr(i.itemId).oneKeyUpgradePrice);
            Flush();
        }
    }

    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        // Checks mRole, the item fetched in ShowPage.
        if (mRole.Level == LTUIInterface.instance.GetRoleMaxLevel())  //升到满级不同的一点,直接关闭界面
        {
            OnClose();
        }else
        {
            Flush();
            
        }        
    }       
}
