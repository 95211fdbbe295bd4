/*
 * Wraps PaymentSdk purchases. Both start methods send an order string of name, "x" and count, and
 * Finish then counts successful charges in PlayerPrefs, alerts on failure, and reports to the
 * caller's callback and to onPayResult. Only StartBuyItem grants items itself, which it tells
 * onPayResult through the last argument.
 */
using System;
using UnityEngine;

public class PaymentManager
{
    public enum PaymentResultEnum
    {
        Succ,
        Fail
    }

    public static PaymentManager instance;

    public PaymentSdk paymentSdk = new PaymentSdk();

    // requestCode, PaymentResultEnum, chargeId, items already granted
    public Action<int, int, int, bool> onPayResult;

    const string ChargeCountKey = "PaymentChargeCount";

    public int getChargeCount()
    {
        return PlayerPrefs.GetInt(ChargeCountKey, 0);
    }

    // Buys num of itemId with real money; the items are granted here when the payment succeeds.
    public void StartBuyItem(int requestCode, int itemId, int num, CallBack_Void_BII callBack = null)
    {
        // Item 1001 and num 3 send "1001x3".
        paymentSdk.Pay(itemId + "x" + num, (bool paid) =>
        {
            if (paid)
            {
                // Granted before Finish so callbacks already see the new items.
                ItemManager.instance.AddItem(itemId, num);
            }
            Finish(requestCode, paid, itemId, num, callBack, paid);
        });
    }

    public void StartBuyItem(int requestCode, ItemID itemId, int num, CallBack_Void_BII callBack = null)
    {
        StartBuyItem(requestCode, (int)itemId, num, callBack);
    }

    // Pays for a gift named by tag; the caller's callback grants its contents.
    public void StartPayByTag(int requestCode, string tag, int num, CallBack_Void_BII callBack)
    {
        // No item id here, so callbacks and onPayResult get -1 as chargeId.
        paymentSdk.Pay(tag + "x" + num, (bool paid) => Finish(requestCode, paid, -1, num, callBack, false));
    }

    void Finish(int requestCode, bool paid, int chargeId, int num, CallBack_Void_BII callBack, bool granted)
    {
        if (paid)
        {
            // Saved at once so the count survives an unclean exit.
            PlayerPrefs.SetInt(ChargeCountKey, getChargeCount() + 1);
            PlayerPrefs.Save();
        }
        else
        {
            UIManager.instance.showAlertTip("支付失败");
        }
        if (callBack != null)
        {
            callBack(paid, chargeId, num);
        }
        if (onPayResult != null)
        {
            onPayResult(requestCode, (int)(paid ? PaymentResultEnum.Succ : PaymentResultEnum.Fail), chargeId, granted);
        }
    }
}
