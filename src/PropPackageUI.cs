/*
 * Shows the item pack panel through the static Show, which stores the caller's callback on the
 * single instance set in Awake. Each enable restyles the close button for one channel and plays
 * the opening tween and a sound. A purchase that succeeds grants five of each item, hides the
 * panel and reports to the callback. OnClose reports false and plays the closing tween, and
 * HidePanel does the actual hide.
 */
using UnityEngine;

/// <summary>
/// Item pack costing 60 diamonds. If diamonds run short, it buys diamonds and then retries the
/// purchase. The callback Show stores hears true with a purchase and false when the panel is
/// closed.
/// </summary>
public class PropPackageUI : MonoBehaviour
{

    public delegate void CallBack_BI(bool result,int itemId);

    public const string Name = "PropPackagePanel";
    public static PropPackageUI instance;

    public UISprite closeSprite;
    CallBack_BI callBack;

    private TweenPosition[] tps;
    void OnEnable()
    {
        if (GameData.GameDataManager.getCurrentChannel() == GameChannel.BrineNia)
        {
            closeSprite.color = new Color(255, 255, 255, 255);
            closeSprite.transform.localPosition = new Vector3(303, 68, 0);
            UIButton closebtn = closeSprite.GetComponent<UIButton>();
            closebtn.defaultColor = new Color(255, 255, 255, 255);
            closebtn.normalSprite = "sj_chacha";
            closeSprite.spriteName = "sj_chacha";
            closeSprite.MakePixelPerfect();
        }
        tps = this.gameObject.GetComponents<TweenPosition>();
        if (tps[0] != null)
        {
            tps[0].ResetToBeginning();
            tps[0].PlayForward();
        }

        MusicManager.instance.PlayPropGif();
    }
    public static void Show(CallBack_BI _callBack)
    {
        if (GameData.GameDataManager.getCurrentChannel() == GameChannel.BrineNia)
        {
            // On this channel the panel never opens and the callback is never called, so callers
            // get no result.
            return;
        }
        UIManager.instance.ShowPanel(Name, 0);
        // The callback is stored after ShowPanel, so instance must already be set by Awake.
        instance.callBack = _callBack;
    }
    void Awake()
    {
        instance = this;
    }

    public void OnBuyClick()
    {
        LogSender.SaveIntentPayInfo(PayReason.Gift, 1015, -1, -1, PayPos.GIFT_Prop, "");
        // UseItem must succeed before anything is granted; the diamond check and the grant happen
        // in one step.
        if (ItemManager.instance.UseItem(ItemID.Diamond, 60))
        {
            ItemManager.instance.AddItem(ItemID.Dice, 5);       //骰子数量
            ItemManager.instance.AddItem(950, 5);
            ItemManager.instance.AddItem(ItemID.CleanBottle, 5);
            ItemManager.instance.AddItem(1300, 5);
            ItemManager.instance.AddItem(1301, 5);
            UIManager.instance.showAlertTip("恭喜你获得道具礼包");
            UIManager.instance.HidePanel(Name);
            if (callBack != null) callBack(true, 1015);
        }
        else
        {
            // On success, OnBuyResult calls OnBuyClick again, which deducts the 60 diamonds and
            // grants the pack; a failed payment does nothing more.
            PaymentManager.instance.StartBuyItem(-1, 1, 60, OnBuyResult);
        }
    }
    private void OnBuyResult(bool result, int cid, int num)
    {
        if (result)
        {
            OnBuyClick();
        }
    }
    public void OnClose()
    {
        // Reports false before the closing tween starts; the panel stays until HidePanel runs.
        if (callBack != null) callBack(false, 1015);
        if (tps[1] != null)
        {
            tps[1].ResetToBeginning();
            tps[1].PlayForward();
        }
    }
    public void HidePanel()
    {
        UIManager.instance.HidePanel(Name);
    }
}
