/*
 * Plain data row for a level's success and fail tips, with pet, role and item ids and a rate.
 */
using UnityEngine;

#region 业务数据类(读取的数据结构)
public class LevelModelTipAttribute
{
    public int m_LevelId;
    public int IsRandom;
    public int m_SuccessTipModel;
    public int m_FailTipModel;
    public int m_PetId;
    public int m_RoleId;
    public string m_SuccessTipInfo;
    public string m_FailTipInfo;
    public int m_ItemId;
    public float m_sendRoleRate;
}
#endregion
