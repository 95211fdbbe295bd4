/*
 * Second step of the profile edit: shows the chosen avatar and the SDK nickname, then submits the
 * nickname. It can hand back to the avatar panel with the same callback. On a successful SDK
 * update it writes the avatar id and nickname into the activity manager and the player's own rank
 * row. It then closes both panels, fires the callback with true and shows a tip.
 */
using UnityEngine;

public class UIUpdateActivityNickNamePanel : MonoBehaviour
{

    const string Name = "UpdateActivityNickNamePanel";

    static UIUpdateActivityNickNamePanel instance;
    public UILabel labNickname;
    public UISprite spAvatar;

    int selectAvatarId;
    void Awake()
    {
        instance = this;
        // The label is filled once, in Awake, from the SDK, so later openings keep whatever text
        // it holds.
        labNickname.text = AldeniaManager.instance.aldeniaSDK.getNickName();
    }

    public static void Show(int selectAvatarId, CallBack_Void_B callback)
    {
        UIManager.instance.ShowPanel(Name);
        instance.RefreshPage(selectAvatarId, callback);
    }

    private CallBack_Void_B mResultCallback;
    void RefreshPage(int selectAvatarId, CallBack_Void_B callback)
    {
        // The avatar id is kept for the confirm callback and for returning to the avatar panel.
        this.selectAvatarId = selectAvatarId;
        this.mResultCallback = callback;
        spAvatar.spriteName = UIAvatarManager.GetAvatar(selectAvatarId).spriteName;
        spAvatar.MakePixelPerfect();
    }

    public void ChooseAvatar()
    {
        // Passes the callback and the slot of the current avatar back so the avatar panel reopens
        // with the same result handler; the panel holds an avatar id, the avatar panel a slot.
        UIUpdateActivityAvatarPanel.Show(this.mResultCallback, UIAvatarManager.GetAllAvatars().IndexOf(UIAvatarManager.GetAvatar(this.selectAvatarId)));
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnConfirm()
    {
        // Without a connection nothing is sent, and an empty label gives a tip instead of a
        // request.
        if (PaymentManager.instance.paymentSdk.isHaveInternet == false)
        {
            UIManager.instance.showAlertTip("网络异常，请检查你的网络");
        }
        else {
            string nickName = this.labNickname.text;
            if (string.IsNullOrEmpty(nickName))
            {
                UIManager.instance.showAlertTip("请输入正确的昵称");
            }
            else
            {
                AldeniaManager.instance.aldeniaSDK.UpdateNickName(nickName, "", (result) =>
                {
                    // A failed update leaves both panels open and shows no tip.
                    if (result)
                    {
                        /***************UPDATE 更新本地排行榜数据**************/
                        UIActivityManager.Instance.HasUpdateUserInfo = true;
                        UIActivityManager.Instance.Avatarid = this.selectAvatarId;
                        // The rank row is updated only if one exists; the manager fields are set
                        // either way.
                        if (UIActivityManager.Instance.GetSelfRankData() != null)
                        {
                            UIActivityManager.Instance.GetSelfRankData().avatarId = this.selectAvatarId;
                            UIActivityManager.Instance.GetSelfRankData().nickName = nickName;
                        }
                        /***************UPDATE 更新本地排行榜数据 END**************/
                        UIManager.instance.HidePanel(Name, true);
                        UIUpdateActivityAvatarPanel.Hide();

                        // The callback is null when the flow was started without one, so it is
                        // checked before being called.
                        if (mResultCallback != null)
                        {
                            this.mResultCallback(true);
                        }
                        UIManager.instance.showAlertTip("信息修改成功");
                    }
                }
                );
            }

        }

    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnClose()
    {
        /***********UPDATE 网络 限制*************/
        if (PaymentManager.instance.paymentSdk.isHaveInternet == false)
        {
            Hide();
        }
        /***********UPDATE 网络 END限制*************/
    }
}
