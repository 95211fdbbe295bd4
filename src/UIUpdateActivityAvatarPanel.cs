/*
 * First step of editing the player's activity profile: choose an avatar, then continue to the
 * nickname panel. Show binds each avatar to a button in order and highlights the one at
 * selectIndex. The result callback is carried on to the nickname panel, which can reopen this
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUpdateActivityAvatarPanel : MonoBehaviour
{

    const string Name = "UpdateActivityAvatarPanel";

    public static UIUpdateActivityAvatarPanel instance;
    public List<UIAvatarButton> spLogos;


    UIAvatarButton mPreChoiceItem;
    void Awake()
    {
        instance = this;
    }

    public static void Show(CallBack_Void_B callback, int selectIndex = 0)
    {
        UIManager.instance.ShowPanel(Name);
        instance.RefreshPage(callback, selectIndex);
    }

    private CallBack_Void_B mResultCallback;
    void RefreshPage(CallBack_Void_B callback, int selectIndex = 0)
    {
        this.mResultCallback = callback;
        List<AvatarItem> avatars = UIAvatarManager.GetAllAvatars();
        // Buttons are filled by position, so spLogos needs at least as many entries as there are
        // avatars.
        for (int i = 0, max = avatars.Count; i < max; i++)
        {
            spLogos[i].BindData(avatars[i]);
        }
        OnChoice(spLogos[selectIndex]);

    }

    public void OnChoice(UIAvatarButton item)
    {
        // Only one button stays highlighted, because the previous choice is cleared before the new
        // one is set.
        if (mPreChoiceItem != null)
        {
            mPreChoiceItem.SetChoice(false);
        }
        item.SetChoice(true);
        mPreChoiceItem = item;
    }

    public void OnConfirm()
    {
        // Confirming requires a connection, and the chosen avatar's id, not its slot, is passed
        // on.
        if (PaymentManager.instance.paymentSdk.isHaveInternet == false)
        {
            UIManager.instance.showAlertTip("网络异常，请检查你的网络");
        }
        else {
            int selectAvatarId = mPreChoiceItem.bindData.id;
            UIManager.instance.HidePanel(Name,false);
            UIUpdateActivityNickNamePanel.Show(selectAvatarId,mResultCallback);
        }
       

    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(Name,true);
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
