using System.Collections.Generic;

// one role's row of config/roles.json; attr1..attr5 are "shown text,more" per role level
public class RoleAttr
{
    public int id;
    public int unlockPayConfigId;
    public int oneKeyUpgradePrice;
    public string skill;
    public string attr1;
    public string attr2;
    public string attr3;
    public string attr4;
    public string attr5;
    public List<RoleLevelAttr> levels;
}
