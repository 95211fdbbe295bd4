/*
 * Panel for buying XP stones in packs of 1 or 15. The pack size lives in num, which drives both
 * the highlighted background and the bound price. BuyXPStone either hands the purchase to
 * real-money payment or spends an in-game currency, buying that currency first when there is not
 * enough.
 */
using UnityEngine;
using GameUtil;

public class XPStoneBuyUI : MonoBehaviour
{
    public const string Name = "XPStoneBuyPanel";
    public GameObject bac1;
    public GameObject bac15;
    public UIPayLabel price1;
    /// <summary>
    /// Defaults to 15 and is not reset by OnEnable, so reopening keeps the last choice.
    /// </summary>
    private int num = 15;

    void OnEnable()
    {
        price1.needShowCurrency = true;
        RefreshBac();
    }

    public void SetNum1()
    {
        num = 1;
        RefreshBac();
    }
    
    public void SetNum15()
    {
        num =15;
        RefreshBac();
    }

    private void RefreshBac()
    {
        int payconfig;
        // Any num other than 1 is treated as the 15-pack.
        if (num == 1)
        {
            bac1.SetActive(true);
            bac15.SetActive(false);
             payconfig = 29;
        }
        else
        {
            bac15.SetActive(true);
            bac1.SetActive(false);
            payconfig = 30;
        }
       
        PayConfigItem price = PayConfigManager.getPayConfig(payconfig);
        price1.BindData(price);
    }

    public void BuyXPStone()
    {
        int itemId = 950;
        int price = ItemManager.instance.GetItem(itemId).price;
        PayPrice pay = PayTools.GetPrice(price);
        // A PAY price hands the whole purchase, num stones, to PaymentManager with BuyStoneResult
        // as the callback.
        if (pay.payType == PayType.PAY)
        {
            PaymentManager.instance.StartBuyItem(-1, itemId, num,new CallBack_Void_BII(BuyStoneResult));
        }else{
            // Any num other than 1 is charged the larger amount, which overrides the price's own
            // payNum.
            pay.payNum = num == 1 ? 5000 : 80000;
            // On success the stones are added here and the tip is shown directly, with no payment
            // step.
            if (ItemManager.instance.UseItem(pay.itemId, pay.payNum))
            {
                ItemManager.instance.AddItem(itemId, num);
                BuyStoneResult(true, -1, -1);
            }
            else
            {
                // After the currency purchase succeeds, the whole stone purchase is retried from
                // the start.
                PaymentManager.instance.StartBuyItem(-1, pay.itemId, pay.payNum, (result, cid, nums) =>
                {
                    if (result)
                        BuyXPStone();
                });
            }
        }
    }

    private void BuyStoneResult(bool result, int cid, int nums)
    {
        if (result)
        {
            // The tip reads num when the callback runs, not when the purchase began.
            UIManager.instance.showAlertTip("经验晶石+" + num);
        }
    }
    
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
