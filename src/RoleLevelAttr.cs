// price of upgrading a role from this level to the next
public class RoleLevelAttr
{
    public int level;
    public int upgradePayConfigId;
}
