/*
 * Runs a gift panel that sells an equipment package and, once it is paid for, grants every
 * equipment item the player lacks. OnEnable binds the package price and plays the first
 * TweenPosition on this object. The second tween plays on close, and EnterAniOver lets the luck
 * button decide whether the price row stays visible. A purchase goes through real payment or
 * through spending an item, and both routes end in BuyFightGitResult.
 */
using UnityEngine;
using UnityEngine.Pay;

public class EquipGiftUI : MonoBehaviour {

    public const string Name = "EquipGiftPanel";

    private TweenPosition[] tps;
    public GameObject priceObj;
    public LuckButton luckBtn;
    public UISprite closeSprite;
    public static EquipGiftUI instance;
    public UIPayLabel priceLabel;
    private int priceId;
	void Awake () {
        instance = this;
	}

    void OnEnable()
    {
        // On the iTunes channel the close button gets a different sprite, colour and position.
        if (GameDataManager.getCurrentChannel() == GameChannel.UNTIL_CHANNEL_PLATFORM_iTunes)
        {
            closeSprite.color = new Color(255,255,255,255);
            closeSprite.transform.localPosition = new Vector3(303 ,68,0);
            UIButton closeButton = closeSprite.GetComponent<UIButton>();
            closeButton.defaultColor = new Color(255,255,255,255);

            closeButton.normalSprite = "sj_chacha";
            closeSprite.spriteName = "sj_chacha";
            closeSprite.MakePixelPerfect();
        }
        if (priceLabel != null)
        {
            priceId = ItemManager.instance.GetItem((int)ItemID.Item_Buy_Equip_Package_ID).price;
            PayConfigItem curPayConfig = PayConfigManager.getPayConfig(priceId);
            priceLabel.needShowCurrency = true;
            priceLabel.BindData(curPayConfig);
            priceLabel.gameObject.SetActive(true);
        }

        // By component order, tps[0] is the entry tween and tps[1] the exit tween that OnClose
        // plays.
        tps = gameObject.GetComponents<TweenPosition>();
        if (tps[0] != null)
        {
            tps[0].ResetToBeginning();
            tps[0].PlayForward();
        }
    }

    public void EnterAniOver()
    {
        luckBtn.RefreshBtn(ShowLuckyPrice, (int)ItemID.Item_Buy_Equip_Package_ID);
    }

    void ShowLuckyPrice(bool success)
    {
        // The normal price row is hidden when the luck button reports success.
        priceObj.SetActive(!success);
    }
	
    public void OnBuyFightGift()
    {
        LogSender.SaveIntentPayInfo(PayReason.Buy_Item, (int)ItemID.Item_Buy_Equip_Package_ID, -1, -1, PayPos.EquipGift, "");
		PayPrice curPrice = PayTools.GetPrice(priceId);
		if(curPrice.payType == PayType.PayMoney){
			PaymentManager.instance.StartPayByTag(-1, "fightGift", 1, BuyFightGitResult);
		}
		else{
			// If the player holds enough of the pay item, it is spent and the reward is granted at
			// once. Otherwise the shortfall (lessBuyNum) is bought, and on success OnBuyFightGift
			// runs again to retry the spend.
			bool lresult = ItemManager.instance.UseItem(curPrice.itemId,curPrice.payNum);
            if(lresult)
            {
                BuyFightGitResult(lresult,-1,-1);
            }
            else
            {
				PaymentManager.instance.StartBuyItem(-1,curPrice.itemId,curPrice.lessBuyNum,(bool result, int cid, int num)=>{
					if (result) {
						OnBuyFightGift();
					}	
				});
            }
		}
	}
	public void BuyFightGitResult(bool result,int cid,int num){
		if (result)
		{
			int equipsCount = EquipmentManager.instance.EquipCount;
			// Equipment item ids run upward from EQUIP_ITEM_ID, one per equipment. For example,
			// with 4 equipments the ids EQUIP_ITEM_ID to EQUIP_ITEM_ID+3 are checked, and only
			// those with a count of 0 are added and upgraded with argument 1.
			for (int i = 0; i < equipsCount; i++) {
				int itemid = EquipmentManager.EQUIP_ITEM_ID + i;
				Item curItem = ItemManager.instance.GetItem (itemid);
				if (curItem.Count <= 0) {
					ItemManager.instance.AddItem (itemid, 1);
					ItemManager.instance.UpgradeItem(itemid,1);
				}
			}
			OnClose ();
            UIManager.instance.showAlertTip("恭喜你获得装备大礼包");
		}
	}

    /// <summary>
    /// Only starts the exit tween; HidePanel is what hides the panel.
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
}
