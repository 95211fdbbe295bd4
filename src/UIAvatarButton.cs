using UnityEngine;

// one avatar of the avatar panel; a tap chooses it
public class UIAvatarButton : MonoBehaviour
{
    public UISprite spLogo;
    public GameObject choice;
    public AvatarItem bindData;

    public void BindData(AvatarItem item)
    {
        bindData = item;
        spLogo.spriteName = item.spriteName;
    }

    public void SetChoice(bool chosen)
    {
        choice.SetActive(chosen);
    }

    void OnClick()
    {
        UIUpdateActivityAvatarPanel.instance.OnChoice(this);
    }
}
