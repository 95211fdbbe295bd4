using UnityEngine;

// one reward item slot: icon and count
[System.Serializable]
public class UIActivityRewardItemNode
{
    public GameObject rlContent;
    public UISprite spLogo;
    public UILabel labCount;
}
