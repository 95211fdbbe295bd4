/*
 * Keeps one role's level, experience, fight value and per-property levels in PlayerPrefs under
 * keys built from roleId, while properties and levels hold the loaded config. AddExperience and
 * AddUpgradeCount share a carry-over loop: add to the stored remainder, spend whole steps while a
 * next level exists, then store the level and the remainder. Reads before any write return level 1
 * and zero counts.
 */
using System.Collections.Generic;
using UnityEngine;

// one role's properties and experience level; progress kept in PlayerPrefs
public class RolePropertyConfig
{
    public class LevelProperty
    {
        public int level;
        public int experence;
    }

    public int roleId;
    public int MaxLvel;
    public List<RoleProperty> properties;
    public List<LevelProperty> levels;

    /// <summary>
    /// Each role has its own keys, so roles never share progress; for example, role 101's level is
    /// stored under roleprop_101_level.
    /// </summary>
    string Key(string what) { return "roleprop_" + roleId + "_" + what; }

    public int GetRoleLevel()
    {
        return PlayerPrefs.GetInt(Key("level"), 1);
    }

    public int Experience
    {
        get { return PlayerPrefs.GetInt(Key("exp"), 0); }
    }

    public int FightValue
    {
        get { return PlayerPrefs.GetInt(Key("fight"), 0); }
    }

    public LevelProperty GetLvelPropertyByLevel(int level)
    {
        return levels.Find(l => l.level == level);
    }

    // levels up while the experience covers the level's need; at the top level the rest is kept
    public void AddExperience(int exp)
    {
        int level = GetRoleLevel();
        exp += Experience;
        // levels.Count is the top level. Example with three level rows needing 100 and 150: 30
        // stored plus 250 added gives 280, then level 2 with 180 left, then level 3 with 30 left,
        // where the loop stops.
        while (level < levels.Count && exp >= GetLvelPropertyByLevel(level).experence)
        {
            exp -= GetLvelPropertyByLevel(level).experence;
            level++;
        }
        PlayerPrefs.SetInt(Key("level"), level);
        PlayerPrefs.SetInt(Key("exp"), exp);
        PlayerPrefs.Save();
    }

    public void AddFightValue(int value)
    {
        PlayerPrefs.SetInt(Key("fight"), FightValue + value);
        PlayerPrefs.Save();
    }

    public int GetPropertyLevel(int propertyId)
    {
        return PlayerPrefs.GetInt(Key("p" + propertyId), 1);
    }

    public int GetUpgradeCount(int propertyId)
    {
        return PlayerPrefs.GetInt(Key("c" + propertyId), 0);
    }

    // a full level of steps raises the property and tells the screens
    public void AddUpgradeCount(int count, int propertyId)
    {
        int level = GetPropertyLevel(propertyId);
        count += GetUpgradeCount(propertyId);
        bool up = false;
        // MaxLvel caps the loop, and each level's upgradeCount is the number of steps needed to
        // leave that level.
        while (level < MaxLvel && count >= GetRoleProperty(propertyId, level).upgradeCount)
        {
            count -= GetRoleProperty(propertyId, level).upgradeCount;
            level++;
            up = true;
        }
        PlayerPrefs.SetInt(Key("p" + propertyId), level);
        // At MaxLvel the leftover steps are dropped rather than stored.
        PlayerPrefs.SetInt(Key("c" + propertyId), level < MaxLvel ? count : 0);
        PlayerPrefs.Save();
        // The event fires only when at least one level was gained, not on every step.
        if (up)
            GameEventDispatcher.dispatcherEvent(UI_RolePropertyUpgradeEvent.EVENT_TYPE, new UI_RolePropertyUpgradeEvent(propertyId));
    }

    // the property at a level; -1 is its current level
    public RoleProperty GetRoleProperty(int propertyId, int level = -1)
    {
        return properties.Find(p => p.id == propertyId).AtLevel(level < 0 ? GetPropertyLevel(propertyId) : level);
    }

    // what the last level added
    public float GetPropertyAdd(int propertyId)
    {
        return (float)properties.Find(p => p.id == propertyId).addValue;
    }

    public string GetPropertyName(int propertyId)
    {
        return properties.Find(p => p.id == propertyId).Name;
    }
}
