/*
 * Serves the equipment rows loaded from EquipmentConfig and answers questions about the current
 * role's equipment. It combines those rows with the item counts and levels held by ItemManager.
 * The constructor loads the rows and registers Reload, which refills the static instance's list,
 * so instance must be set for a reload to take effect. Every lookup searches the list linearly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// equipment rows from config/EquipmentConfig.json; owned count and level are the items' (ItemManager)
public class EquipmentManager
{
    public static EquipmentManager instance;
    public static int EQUIP_ITEM_ID = (int)ItemID.Item_Equip_0;
    public int EquipMaxLeve = 5;
    public List<EquipmentConfig> equips = new List<EquipmentConfig>();

    public EquipmentManager()
    {
        FileUtil.loadConfig("EquipmentConfig", ref equips, Reload);
    }

    static void Reload(string name)
    {
        if (instance != null) FileUtil.loadConfig(name, ref instance.equips, null);
    }

    public int EquipCount
    {
        get { return equips.Count; }
    }

    public EquipmentConfig GetEquipConfig(int id)
    {
        return equips.Find(e => e.itemID == id);
    }

    // callers pass a role id (100..) or, from the run (I_ROLE_ID), the role index
    public int GetEquipidByRole(int roleId)
    {
        // Values under 100 are treated as indices, so index 2 and id 102 select the same row.
        if (roleId < 100) roleId += 100;
        return equips.Find(e => Array.IndexOf(e.roles, roleId) >= 0).itemID;
    }

    public int GetCurrentEquipId()
    {
        return GetEquipidByRole(GameDataManager.getCurrentRoleId());
    }

    public string GetEquipSpriteByRole(int roleId)
    {
        return ItemManager.instance.GetItem(GetEquipidByRole(roleId)).spriteName;
    }

    public string GetQualitySpriteName(int quality)
    {
        return "quality_" + quality;
    }

    public float GetCurEquipCD()
    {
        int id = GetCurrentEquipId();
        return GetEquipConfig(id).GetLevelCd(ItemManager.instance.GetItem(id).Level);
    }

    public bool IsCruEquipMaxLevel()
    {
        // This becomes true once the current equipment item reaches EquipMaxLeve, which starts at
        // 5.
        return ItemManager.instance.GetItem(GetCurrentEquipId()).Level >= EquipMaxLeve;
    }

    public bool IsGetAllEquip()
    {
        // TrueForAll returns true for an empty list, so having no rows counts as owning
        // everything.
        return equips.TrueForAll(e => ItemManager.instance.GetItem(e.itemID).Count > 0);
    }

    public GameObject GetEquipModel(int id, Transform parent = null)
    {
        return NGUITools.AddChild(parent != null ? parent.gameObject : null, Resources.Load<GameObject>(GetEquipConfig(id).levelsModel));
    }

    // level of the current role's weapon
    public int GetWeaponLevel()
    {
        return UIWeaponManager.instance.GetWeaponLevel(UIWeaponManager.instance.GetCurWeaponId());
    }
}
