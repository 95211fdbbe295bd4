/*
 * Turns price rows into PayPrice values and runs purchases. BuyItem and the upgrade calls all go
 * through Pay with a grant action and a retry action: fragments are spent first, then the row's
 * currency; a money price goes to PaymentManager, and a currency shortfall is bought there before
 * the whole purchase is retried.
 */
using UnityEngine;

public class PayTools
{
    // Coin before diamond before money; then fragments; price id 0 (or an empty row) is free: 0 coins.
    public static PayPrice GetPrice(int id)
    {
        PayPrice price = new PayPrice();
        // A missing row returns this coin price of 0, which PriceItem shows as free.
        price.itemId = (int)ItemID.Coin;
        PayConfigItem config = PayConfigManager.getPayConfig(id);
        if (config == null)
        {
            Debug.Log("获取价格配置出错 " + id);
            return price;
        }
        if (config.priceInCoin > 0)
        {
            price.payNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            price.itemId = (int)ItemID.Diamond;
            price.payNum = config.priceInDiamond;
        }
        else if (config.priceInMoney > 0)
        {
            price.payType = PayType.PayMoney;
            price.money = config.priceInMoney;
            return price;
        }
        else if (config.buyInFragmentId > 0)
        {
            price.itemId = config.buyInFragmentId;
            price.payNum = config.priceInFragment;
        }
        // A configured priceInLess wins; otherwise the shortfall, e.g. 500 coins owed with 320
        // held gives 180.
        price.lessBuyNum = config.priceInLess > 0 ? config.priceInLess : Shortfall(price.itemId, price.payNum);
        return price;
    }

    public static int Shortfall(int itemId, int payNum)
    {
        int less = payNum - ItemManager.instance.GetItem(itemId).Count;
        // Never negative: holding more than the price gives 0.
        return less > 0 ? less : 0;
    }

    public static void BuyItem(int itemId, int priceId, int num, PayPos pos, CallBack_Void_BII callBack = null)
    {
        // paymentGrants is true because StartBuyItem adds the bought items itself on a money
        // purchase.
        Pay(itemId, priceId, num, () => ItemManager.instance.AddItem(itemId, num), () => BuyItem(itemId, priceId, num, pos, callBack), callBack, true);
    }

    public static void UpgradeItem(int itemId, int priceId, int level, PayPos pos)
    {
        UpgradeTo(itemId, priceId, level);
    }

    public static void UpgradeMaxItem(int itemId, int priceId, int maxLevel, PayPos pos)
    {
        UpgradeTo(itemId, priceId, maxLevel);
    }

    public static void UpgradeMaxLevel(int itemId, int maxLevel, int priceId)
    {
        UpgradeTo(itemId, priceId, maxLevel);
    }

    static void UpgradeTo(int itemId, int priceId, int level)
    {
        // A target at or below the current level only shows a max-level alert.
        if (level <= ItemManager.instance.GetItem(itemId).Level)
        {
            UIManager.instance.showAlertTip("已满级");
            return;
        }
        // An upgrade counts as one unit; a money payment runs grant itself rather than through
        // StartBuyItem.
        Pay(itemId, priceId, 1, () => ItemManager.instance.UpgradeItem(itemId, level), () => UpgradeTo(itemId, priceId, level), null, false);
    }

    // Spends the price and runs grant; short of currency buys the shortfall and retries; money goes to payment.
    static void Pay(int itemId, int priceId, int num, System.Action grant, System.Action retry, CallBack_Void_BII callBack, bool paymentGrants)
    {
        PayConfigItem config = PayConfigManager.getPayConfig(priceId);
        // Fragments are tried ahead of GetPrice's order, and grant runs only when UseItem reports
        // the spend succeeded.
        if (config != null && config.buyInFragmentId > 0 && ItemManager.instance.UseItem(config.buyInFragmentId, config.priceInFragment))
        {
            grant();
            if (callBack != null) callBack(true, itemId, num);
            return;
        }
        PayPrice price = GetPrice(priceId);
        if (price.payType == PayType.PayMoney)
        {
            if (paymentGrants)
            {
                PaymentManager.instance.StartBuyItem(-1, itemId, num, callBack);
            }
            else
            {
                // Upgrades are paid by tag, e.g. item 1203 becomes "upgrade1203", and the level is
                // granted in the callback.
                PaymentManager.instance.StartPayByTag(-1, "upgrade" + itemId, 1, (bool result, int cid, int n) => { if (result) grant(); });
            }
            return;
        }
        if (ItemManager.instance.UseItem(price.itemId, price.payNum))
        {
            grant();
            if (callBack != null) callBack(true, itemId, num);
            return;
        }
        // Success retries the whole purchase, re-reading the price and current counts; failure
        // reports false.
        PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, (bool result, int cid, int n) =>
        {
            if (result) retry();
            else if (callBack != null) callBack(false, itemId, num);
        });
    }
}
