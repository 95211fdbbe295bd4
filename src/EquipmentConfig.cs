using System;

// one row of config/EquipmentConfig.json; per-level arrays are indexed by level - 1 (levels 1..EquipMaxLeve)
public class EquipmentConfig
{
    public int itemID;
    public string skillName;
    public string skillDescription;
    public int priceID;
    public int oneKeyPriceID;
    public string levelsModel;
    public int[] roles;
    public int[] cds;
    public int[] damages;
    public int[] upgradePrices;

    static int At(int[] values, int level)
    {
        return values[Math.Max(0, Math.Min(level, values.Length) - 1)];
    }

    public int GetLevelCd(int level)
    {
        return At(cds, level);
    }

    public int GetLevelDamage(int level)
    {
        return At(damages, level);
    }

    // damage gained by the next upgrade
    public int GetDemageAdd(int level)
    {
        return GetLevelDamage(level + 1) - GetLevelDamage(level);
    }

    // price id for upgrading from level to level + 1
    public int GetLevelUpgradePrice(int level)
    {
        return At(upgradePrices, level);
    }
}
