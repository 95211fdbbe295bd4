/*
 * Runs the new-player gift panel: each time it is enabled it restyles the close button for one
 * channel, then plays the opening tween and a sound. Closing plays the second tween, and HidePanel
 * does the actual hide. Buying goes through a tagged payment; on success it grants the bundle,
 * turns off the first-time gift flag, refreshes the store and resurrect panels if they exist, and
 * hides the panel.
 */
using UnityEngine;

public class PropGiftUI : MonoBehaviour
{

    public const string Name = "PropGiftPanel";

    public GameObject tpObj;
    private TweenPosition[] tps;

    public UIPayLabel priceLabel;
    private int priceId;

    public UISprite closeSprite;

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
        // Tween 0 is the opening animation and tween 1 the closing one that OnClose plays; both
        // are read from tpObj on every enable.
        tps = tpObj.GetComponents<TweenPosition>();
        if (tps[0] != null)
        {
            tps[0].ResetToBeginning();
            tps[0].PlayForward();
        }

        MusicManager.instance.PlayNewPlayerGif();
    }

    /// <summary>
    /// Only plays the closing tween; the panel stays shown until HidePanel is called.
    /// </summary>
    public void OnClose()
    {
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
    public void OnBuyClick()
    {
        LogSender.SaveIntentPayInfo(PayReason.Gift, 1014, -1, -1, PayPos.GIFT_New_Player_Gif, "");
        PaymentManager.instance.StartPayByTag(-1, "newPlayerGift", 1, OnBuyResult);
    }


    private void OnBuyResult(bool result, int cid, int num)
    {
        if (result)
        {
            // Nothing is granted when the payment fails, and the panel stays open.
            ItemManager.instance.AddItem(ItemID.Diamond, 20);
            ItemManager.instance.AddItem(ItemID.Coin, 5000);
            ItemManager.instance.AddItem(ItemID.CleanBottle, 2);
            ItemManager.instance.AddItem(1300, 2);
            ItemManager.instance.AddItem(1301, 2);
            UIManager.instance.showAlertTip("恭喜你获得新手礼包");
            // The first-time gift flag is cleared before the store and resurrect panels refresh,
            // so they read the new value.
            LTUIInterface.instance.UINewPlayerGifFirst = false;
            if (StoreUI.instance != null)
            {
                StoreUI.instance.RefreshNewPlayerGif();
            }
            if (ResurrectUI.instance != null)
            {
                ResurrectUI.instance.RefreshPush();
            }
            UIManager.instance.HidePanel(Name);
        }
    }
}
