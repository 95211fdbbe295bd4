/*
 * Represents one prop button: its cooldown, sprite fill and count label. Use spends an owned prop
 * and starts the cooldown. When none are owned, it pauses and offers a purchase, and a successful
 * purchase calls Use again.
 */
using UnityEngine;

public class PropItem {
	public float cdTime = 0.0f;
	public float timeRemain = 0.0f;
	public bool isCDing;

	public PropType type;
	public ItemID itemId;

	public UISprite spLogo;
	public UILabel labPropNum;


	public void Update (float timeDelay) {
		timeRemain -= timeDelay;
		if (timeRemain <= 0.0f) {
			isCDing = false;
		}
		// The fill drops as the cooldown runs out. With cdTime 5 and 2 seconds left, it is 0.4.
		spLogo.fillAmount = timeRemain / cdTime;
	}

	public void Use() {
        if (!LTUIInterface.instance.mInf.IsGameRunState())
            return;
		if (GameDataManager.getVali(G_DataType.NOVICEPROCESS) == 1)
			return;

		if (ItemManager.instance.GetItem(itemId).Count > 0) {
			// cdTime is passed by ref, so the game side sets the cooldown length. The item is only
			// spent if UseProp returns true.
			if (LTUIInterface.instance.mInf.UseProp(type, ref cdTime)) {
				ItemManager.instance.UseItem((int)type, 1);
				GameDataManager.addCostItem(itemId, 1);
				timeRemain = cdTime;
				isCDing = true;	
				Refresh();
			}
		}else{
			Item item = ItemManager.instance.GetItem(itemId);
			int price = item.price;
			// Magnet props are bought 4 at a time, and the others 2 at a time.
			int nums = type==PropType.Magnet?4:2;
			LogSender.SaveIntentPayInfo(PayReason.BUYPROP, (int)itemId, -1, -1,PayPos.ROWING_SCENE);
			LTUIInterface.instance.PauseGame();
			PayConfigItem config = PayConfigManager.getPayConfig(price);
			PayPrice p = PayTools.GetPrice(price);
			NoticeUI.Show("是否立即购买"+nums+"个"+item.name+"?",delegate(bool result) {
				if (result) {
					// RMB prices go through PaymentManager. Otherwise payNum of the item p.itemId
					// is spent, and if that fails, lessBuyNum of that paying item is bought
					// instead.
					if (p.payType == PayType.RMB) {
						PaymentManager.instance.StartBuyItem(-1,(int)itemId, nums,BuyPropResult);
                    } else {
                        if (ItemManager.instance.UseItem(p.itemId, p.payNum))
                        {
                            ItemManager.instance.AddItem(itemId, nums);
                            BuyPropResult(true, -1, -1);
                        }
						else{
							PaymentManager.instance.StartBuyItem(-1,p.itemId, p.lessBuyNum ,BuyPropResult);
						}	
					}
				} else {
					LTUIInterface.instance.ResumeGame();
				}},config);
		}
	}

	/// <summary>
	/// Always resumes the game, and on success calls Use again to spend a prop.
	/// </summary>
	void BuyPropResult(bool result,int cid, int num){
		LTUIInterface.instance.ResumeGame();
		if (result){
			Use();	
		}
	}

	public void Refresh(){
		labPropNum.text = ItemManager.instance.GetItem(itemId).Count.ToString();
    }

    public void Reset(){
		spLogo.fillAmount = 0.0f;
		isCDing = false;
		timeRemain = 0.0f;
		Refresh();
	}
}
