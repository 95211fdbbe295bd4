using UnityEngine;

// the gift the role screen shows once a session when role 102 is owned
public class RoleRewardGifUI : MonoBehaviour
{
    public const string Name = "RoleRewardGifPanel";

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
