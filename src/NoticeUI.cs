/*
 * Confirm dialog: Show sets the text, the price label and a one-shot callback, and OK or cancel
 * hides the panel and reports true or false.
 */
using UnityEngine;

// Confirm dialog: OK calls back true, cancel false.
public class NoticeUI : MonoBehaviour
{
    public const string Name = "NoticePanel";
    public static NoticeUI instance;

    public UILabel content;
    public UIPayLabel priceLabel;
    CallBack_Void_B callBack;

    void Awake()
    {
        instance = this;
    }

    public static void Show(string text, CallBack_Void_B callBack, PayConfigItem config, bool needShowCurrency = false)
    {
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 100);
        instance.callBack = callBack;
        instance.content.text = text;
        instance.priceLabel.needShowCurrency = needShowCurrency;
        instance.priceLabel.BindData(config);
    }

    public void OnOK()
    {
        Close(true);
    }

    public void OnCancel()
    {
        Close(false);
    }

    /// <summary>
    /// Hiding first and clearing the callback before calling it lets the callback open a new notice
    /// without its callback being wiped, and a repeated close then does nothing.
    /// </summary>
    void Close(bool result)
    {
        UIManager.instance.HidePanel(Name);
        if (callBack != null)
        {
            CallBack_Void_B cb = callBack;
            callBack = null;
            cb(result);
        }
    }
}
