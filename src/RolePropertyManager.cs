/*
 * Loads every role's property config plus one shared level table and hands that same list to each
 * config, so all roles need the same experience per level. Role ids below 100 are raised by 100
 * before lookup to match the role item ids. UpgradeProperty checks the caps, pays with items and
 * then records the step on the config.
 */
using System.Collections.Generic;
using UnityEngine;

// per-role properties (config/roles_property.json, experience per level in roles_level.json); the selected role's level and experience
public class RolePropertyManager
{
    public static RolePropertyManager instance;
    List<RolePropertyConfig> configs = new List<RolePropertyConfig>();

    public RolePropertyManager()
    {
        List<RolePropertyConfig.LevelProperty> levels = new List<RolePropertyConfig.LevelProperty>();
        FileUtil.loadConfig("roles_property", ref configs, null);
        FileUtil.loadConfig("roles_level", ref levels, null);
        // Every config holds the same list instance, so a change to it affects all roles.
        foreach (RolePropertyConfig c in configs) c.levels = levels;
    }

    public RolePropertyConfig GetRoleProperty(int roleId)
    {
        // For example, 1 and 101 both find role 101.
        if (roleId < 100) roleId += 100;
        return configs.Find(c => c.roleId == roleId);
    }

    public int GetRoleLevel()
    {
        return GetRoleProperty(GameDataManager.getCurrentRoleId()).GetRoleLevel();
    }

    public void AddExerperience(int exp)
    {
        GetRoleProperty(GameDataManager.getCurrentRoleId()).AddExperience(exp);
    }

    // a property item for the push panel under parent
    public GameObject GetRolePropertyPrefab(Transform parent)
    {
        return NGUITools.AddChild(parent.gameObject, Resources.Load<GameObject>("UI/RolePropertyPrefab"));
    }

    // one upgrade step paid with the property's price item; short of it asks payment, then retries
    public void UpgradeProperty(int roleId, int propertyId, PayPos pos)
    {
        RolePropertyConfig conf = GetRoleProperty(roleId);
        RoleProperty p = conf.GetRoleProperty(propertyId);
        // A property can pass neither MaxLvel nor the role's own level. When both limits are
        // reached, the max-level message is shown.
        if (p.level >= conf.MaxLvel || p.level >= conf.GetRoleLevel())
        {
            UIManager.instance.showAlertTip(p.level >= conf.MaxLvel ? "人物已满级" : "属性已达到最高等级请升级人物");
            return;
        }
        Item price = p.GetPriceItem();
        if (ItemManager.instance.UseItem(price.itemId, price.Count))
        {
            // Fight value rises by the count paid, so dearer steps add more.
            conf.AddFightValue(price.Count);
            conf.AddUpgradeCount(1, propertyId);
        }
        else
        {
            // The retry runs only after a successful purchase and checks the caps again.
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.Count, (bool ok, int cid, int num) => { if (ok) UpgradeProperty(roleId, propertyId, pos); });
        }
    }
}
