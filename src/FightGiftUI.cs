/*
 * Runs two gift panels from one component: the shield gift, and the family gift under its own
 * panel name. Show opens the panel, stores the EnterGifType in gifType, then calls RefreshPage,
 * which restyles the close button on two channels, binds the price label to the chosen gift's
 * price id and plays the entry tween. The buy handlers read the priceId stored by that refresh. A
 * money price goes to PaymentManager, while any other price spends a currency item first. The
 * result handlers grant the reward, show an alert and start the exit tween.
 */
using UnityEngine;
using UnityEngine.Pay;

public class FightGiftUI : MonoBehaviour {

    public const string Name = "FightGiftPanel";
    public const string AutoFamily = "AutomanFamilyGiftPanel";
    public UISprite closeSprite;
    public UIPayLabel priceLabel;
    private TweenPosition[] tps;
    public static FightGiftUI instance;

    private EnterGifType gifType;

    private int priceId;


    public GameObject spriteWord;

    public GameObject labelWord;


    void OnEnable()
    {
        // instance is set only on enable, which is why Show calls ShowPanel before it touches
        // instance.
        instance = this;
    }


    /// <summary>
    /// Family uses its own panel name, and HidePanel must pick the same one using gifType.
    /// </summary>
    public static void Show(EnterGifType _type)
    {
        if (_type == EnterGifType.family)
        {
            UIManager.instance.ShowPanel(AutoFamily);
        }
        else
        {
            UIManager.instance.ShowPanel(Name);
        }
        // gifType must be set before RefreshPage, because the refresh picks the price item from
        // it.
        instance.gifType = _type;
        instance.RefreshPage();
    }

    private void RefreshPage()
    {
        // Applies to both Apple channels, not only the iTunes one.
        if (GameDataManager.getCurrentChannel() == GameChannel.UNTIL_CHANNEL_PLATFORM_iTunes || GameDataManager.getCurrentChannel() == GameChannel.UNTIL_CHANNEL_PLATFORM_APPLICATION)
        {
            closeSprite.color = new Color(255, 255, 255, 255);
            closeSprite.transform.localPosition = new Vector3(303, 68, 0);
            UIButton closeButton = closeSprite.gameObject.GetComponent<UIButton>();
            closeButton.defaultColor = new Color(255, 255, 255, 255);
            closeButton.normalSprite = "sj_chacha";
            closeSprite.spriteName = "sj_chacha";
            closeSprite.MakePixelPerfect();
        }
        if (priceLabel != null)
        {
            if (gifType == EnterGifType.family)
            {
                // The family type prices from the family package item, and every other type prices
                // from the shield item.
                priceId = ItemManager.instance.GetItem((int)ItemID.Item_Buy_Automan_Package_ID).price;
            }
            else
            {
                priceId = ItemManager.instance.GetItem(ItemID.Item_Buy_Shield).price;
            }
            PayConfigItem curPayConfig = PayConfigManager.getPayConfig(priceId);
            priceLabel.needShowCurrency = true;
            priceLabel.BindData(curPayConfig);
            priceLabel.gameObject.SetActive(true);
        }

        if (spriteWord != null)
        {
            // The application channel shows the text label instead of the sprite wording.
            bool needLabelWord = GameDataManager.getCurrentChannel() == GameChannel.UNTIL_CHANNEL_PLATFORM_APPLICATION;
            spriteWord.SetActive(!needLabelWord);
            labelWord.SetActive(needLabelWord);
        }

        // At least two TweenPosition components are needed: index 0 plays on entry here, and index
        // 1 plays in OnClose.
        tps = gameObject.GetComponents<TweenPosition>();
        if (tps[0] != null)
        {
            tps[0].ResetToBeginning();
            tps[0].PlayForward();
        }
    }
	
    public void OnBuyFightGift()
    {
        // Logs the number 1003, not the shield item id used for the purchase.
        LogSender.SaveIntentPayInfo(PayReason.Buy_Item, 1003, -1, -1, PayPos.FightGift, "");
        
		// priceId comes from the last RefreshPage, so a buy must follow a Show of the matching
		// gift type.
		PayPrice curPrice = PayTools.GetPrice(priceId);
		if(curPrice.payType == PayType.PayMoney){
			// A money payment buys the shield item with quantity 2, matching the "+2" alert.
			PaymentManager.instance.StartBuyItem (-1, (int)ItemID.Item_Buy_Shield, 2, BuyFightGitResult);
		}
		else{
			// On a successful spend the two shields are added here, before the shared result
			// handler closes the panel.
			bool lresult = ItemManager.instance.UseItem(curPrice.itemId,curPrice.payNum);
			if(lresult)
			{
				ItemManager.instance.AddItem((int)ItemID.Item_Buy_Shield, 2);
				BuyFightGitResult(lresult,-1,-1);
			}
            else
            {
                // On shortfall, buying the currency retries this method, which spends it again.
                PaymentManager.instance.StartBuyItem(-1,curPrice.itemId,curPrice.payNum,BuyPropLackOfMoney);
            }
		}
	}

    private void BuyPropLackOfMoney(bool lresult,int cid,int num)
    {
        if (lresult)
        {
            OnBuyFightGift();  
        }
    }

	/// <summary>
	/// The currency path passes -1 for cid and num, and only result is read.
	/// </summary>
	public void BuyFightGitResult(bool result,int cid,int num){
		if (result)
			{
                UIManager.instance.showAlertTip("护盾+2");
				OnClose ();
			}
	}

    public void OnBuyAutomanFamilyGift()
    {
        LogSender.SaveIntentPayInfo(PayReason.Buy_Item, (int)ItemID.Item_Buy_Automan_Package_ID, -1, -1, PayPos.AutomanFamilyGift, "");
        // This is the family package price only when Show was called with the family type, since
        // RefreshPage chose it from gifType.
        PayPrice curPrice = PayTools.GetPrice(priceId);
        if (curPrice.payType == PayType.PayMoney)
        {
            PaymentManager.instance.StartPayByTag(-1, "automFamily", 1, BuyAutomFamilyGiftResult);
        }
        else
        {
            bool lresult = ItemManager.instance.UseItem(curPrice.itemId, curPrice.payNum);
            if (lresult)
            {
                BuyAutomFamilyGiftResult(lresult, -1, -1);
            }
            else
            {
                // As in the shield path, a currency purchase that succeeds retries the whole buy
                // through OnBuyAutomanLackOfMoney, so the spend runs again.
                PaymentManager.instance.StartBuyItem(-1,curPrice.itemId,curPrice.payNum,OnBuyAutomanLackOfMoney);
            }
        }
    }

    private void OnBuyAutomanLackOfMoney(bool result,int cid,int num)
    {
        if (result)
        {
            OnBuyAutomanFamilyGift();
        }
    }

    private void BuyAutomFamilyGiftResult(bool result,int cid,int num)
    { 
        if (result)
        {
            // Starts at 1, so role 100 is skipped; unlocks ids 101 to 100 + count - 1.
            for (int i = 1; i < RoleManager.instance.GetRoleCount(); i++)
            {
                LTUIInterface.instance.UnlockRole(100 + i, false);
            }
            UIManager.instance.showAlertTip("恭喜你获得奥特曼大家庭");
            OnClose();
        }
    }

    /// <summary>
    /// Only plays the exit tween; hiding is left to HidePanel.
    /// </summary>
    public void OnClose()
    {
        // tps is filled in RefreshPage, so OnClose relies on Show having run first.
        if (tps[1] != null)
        {
            tps[1].ResetToBeginning();
            tps[1].PlayForward();
        }
    }

    public void HidePanel()
    {
        // This must match the panel name Show opened, which is why gifType is kept on the
        // instance.
        if (gifType == EnterGifType.family)
        {
            UIManager.instance.HidePanel(AutoFamily);
        }
        else
        {
            UIManager.instance.HidePanel(Name);
        }
    }
}
