using System;
using UnityEngine;

/// <summary>
/// Serializable so the three references below can be assigned in the inspector as a nested group.
/// </summary>
[Serializable]
public class UpgradeUIPayArea
{
    /// <summary>
    /// 消费区域根节点
    /// </summary>
    public GameObject rlContent;
    /// <summary>
    /// 价格
    /// </summary>
    public UILabel labPrice;
    /// <summary>
    /// 货币
    /// </summary>
    public UISprite spCurrency;

}
