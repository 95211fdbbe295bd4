// one weapon level: upgrades needed to reach the next level, its look, damage and the price of one upgrade
public class UIWeaponLevelConfig
{
    public int upgradeCount;
    public int quality;
    public int starCount;
    public int damage;
    public int priceItem;
    public int priceNum;
}
