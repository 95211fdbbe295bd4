// one property of a role (0 血量, 1 攻击, 2 金币, 3 暴击); the data row holds level 1 and the growth per level
public class RoleProperty
{
    public int id;
    public string Name;
    public double baseValue;
    public double addValue;
    public int unlockLevel;
    public int upgradeCount;   // steps to fill one level
    public int priceItemId;
    public int basePrice;
    public int addPrice;

    public int level;
    public double value;

    public RoleProperty AtLevel(int lv)
    {
        RoleProperty p = (RoleProperty)MemberwiseClone();
        p.level = lv;
        p.value = baseValue + addValue * (lv - 1);
        return p;
    }

    // the price of one step: the price item with its count
    public Item GetPriceItem()
    {
        return ItemManager.instance.CloneItem(priceItemId, basePrice + addPrice * (level - 1));
    }
}
