using System;

// one row of config/UIWeaponConfig.json; levels[level - 1], evoPriceIds/oneKeyPriceIds by evolve level
public class UIWeaponConfig
{
    public int weaponId;
    public string weaponDes;
    public int[] roles;
    public int[] evoPriceIds;
    public int[] oneKeyPriceIds;
    public UIWeaponLevelConfig[] levels;

    public UIWeaponLevelConfig GetLevelConfig(int level)
    {
        return level >= 1 && level <= levels.Length ? levels[level - 1] : null;
    }
}
