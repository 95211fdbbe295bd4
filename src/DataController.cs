// keeps the player's fight data; saved before a competition fight so the server knows the role and its power
public class DataController
{
    public static DataController instance = new DataController();

    public void SaveGameData(int roleId)
    {
        GameDataManager.setVal(G_DataType.G_RoleId, roleId);
        AldeniaManager.instance.server.SaveGameData(roleId, RolePropertyManager.instance.GetRoleProperty(roleId).FightValue);
    }
}
