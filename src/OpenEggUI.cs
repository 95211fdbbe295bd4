/*
 * Show stores the origin and settings, then Refresh asks canContinue for the status and redraws
 * title, status text and price. OnOpen refreshes, then buys missing fragments, spends the price,
 * or buys the shortfall and retries; each outcome ends in Result.
 */
using UnityEngine;

// the egg screen: shows what the caller's canContinue reports; opening pays the egg price in game currency
// (fragments when the status offers them) and reports to OnResult
public class OpenEggUI : MonoBehaviour
{
    public const string Name = "OpenEggPanel";
    /// <summary>
    /// Base price row; the OpenEggFrom value is added, so origin 2 uses row 7252.
    /// </summary>
    public const int EGG_PRICE_ID = 7250;
    /// <summary>
    /// Indexed by OpenEggStatus, so the order must match that enum.
    /// </summary>
    static string[] statusTexts = { "可以开启", "可用碎片兑换", "碎片不足，需要购买" };

    public static OpenEggUI instance;
    public UILabel titleLabel;
    public UILabel statusLabel;
    public PriceItem priceItem;

    OpenEggFrom from;
    OpenEggParam param;
    OpenEggParam.OpenEggStatus status;

    void Awake()
    {
        instance = this;
    }

    public static void Show(OpenEggFrom from, OpenEggParam param, int depth)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.from = from;
        instance.param = param;
        instance.Refresh();
    }

    void Refresh()
    {
        status = (OpenEggParam.OpenEggStatus)param.canContinue();
        Item item = ItemManager.instance.GetItem(param.itemId);
        // Falls back to a fixed title when the item is missing or its id is not positive.
        titleLabel.text = item != null && item.itemId > 0 ? item.name : "扭蛋";
        statusLabel.text = statusTexts[(int)status];
        priceItem.Refresh(GetPrice());
    }

    PayPrice GetPrice()
    {
        // Fragments are charged only in the CanBuyCount state with a fragment id set, e.g. count 5
        // costs 5 of that fragment.
        if (status == OpenEggParam.OpenEggStatus.CanBuyCount && param.fragmentId > 0)
        {
            return new PayPrice(ItemManager.instance.CloneItem(param.fragmentId, param.count));
        }
        return PayTools.GetPrice(EGG_PRICE_ID + (int)from);
    }

    public void OnOpen()
    {
        Refresh();
        if (status == OpenEggParam.OpenEggStatus.CanBuyThings)
        {
            UIManager.instance.showAlertTip(statusTexts[(int)status]);
            int less = PayTools.Shortfall(param.fragmentId, param.count);
            // A successful purchase only refreshes, so the player presses open again.
            PaymentManager.instance.StartBuyItem(-1, param.fragmentId, less, (bool r, int c, int n) => { if (r) Refresh(); else Result(false); });
            return;
        }
        PayPrice price = GetPrice();
        if (ItemManager.instance.UseItem(price.itemId, price.payNum))
        {
            Result(true);
        }
        else
        {
            // A successful purchase calls OnOpen again, which refreshes and re-reads the price
            // before spending.
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, (bool r, int c, int n) => { if (r) OnOpen(); else Result(false); });
        }
    }

    void Result(bool success)
    {
        if (param.OnResult != null) param.OnResult(success);
        // Closes only after a success with isOnlyOnce; otherwise the panel stays and refreshes to
        // the new counts.
        if (success && param.isOnlyOnce) OnClose();
        else Refresh();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }
}
