/*
 * Holds the role list loaded once in the constructor and answers lookups on it. Ownership and
 * level come from the role's item in ItemManager, so a role counts as unlocked when its item count
 * is above zero.
 */
using System.Collections.Generic;
using UnityEngine;

// roles are items 100..; their attributes and level prices come from config/roles.json
public class RoleManager
{
    public static RoleManager instance;
    List<RoleAttr> roles = new List<RoleAttr>();

    public RoleManager()
    {
        FileUtil.loadConfig("roles", ref roles, null);
    }

    public RoleAttr getRoleAttr(int roleId)
    {
        return roles.Find(r => r.id == roleId);
    }

    public RoleLevelAttr getRoleLevelAttr(int roleId, int level)
    {
        // roleId must be in the list; otherwise Find returns null and the levels access fails.
        return getRoleAttr(roleId).levels.Find(l => l.level == level);
    }

    public int GetRoleLevel(int roleId)
    {
        return ItemManager.instance.GetItem(roleId).Level;
    }

    public int GetRoleMaxLevel()
    {
        // Takes the first role's level count as the maximum for every role; the list must not be
        // empty.
        return roles[0].levels.Count;
    }

    public int GetRoleCount()
    {
        return roles.Count;
    }

    public bool IsRoleUnlock(int roleId)
    {
        return ItemManager.instance.GetItem(roleId).Count > 0;
    }

    public bool IsAllRoleUnlock()
    {
        return roles.TrueForAll(r => IsRoleUnlock(r.id));
    }

    // a new copy of the role's model (Resources/Models/Role/Role_<id>)
    public GameObject getRoleModel(int roleId)
    {
        // Each call creates a new instance, which belongs to the caller.
        return Object.Instantiate(Resources.Load<GameObject>("Models/Role/Role_" + roleId)) as GameObject;
    }
}
