/*
 * Offers extra challenges once the day's are used up. Show opens the panel, keeps the callback,
 * and writes the price and count from the inspector's priceId and times. A paid buy adds times to
 * today's bought count, hides the panel and answers true; closing answers false.
 */
using UnityEngine;

// buys more competition challenges for today
public class UIActivityBuyChanllengeTimePanel : MonoBehaviour
{
    const string Name = "ActivityBuyChanllengeTimePanel";
    static UIActivityBuyChanllengeTimePanel instance;

    public int priceId;
    public int times;
    public UILabel labPrice;
    public UILabel labTimes;
    CallBack_Void_B mCallback;

    void Awake()
    {
        instance = this;
    }

    public static void Show(CallBack_Void_B callback, int depth)
    {
        UIManager.instance.ShowPanel(Name, depth);
        // instance is set in Awake when ShowPanel activates the panel, so ShowPanel has to run
        // first.
        instance.mCallback = callback;
        PayPrice price = PayTools.GetPrice(instance.priceId);
        instance.labPrice.text = price.payNum + ItemManager.instance.GetItem(price.itemId).name;
        instance.labTimes.text = "今日挑战次数已用完，购买" + instance.times + "次挑战机会？";
    }

    // spends the price; short of it a purchase of the shortfall starts and a paid one retries
    public void OnBuy()
    {
        PayPrice price = PayTools.GetPrice(priceId);
        if (ItemManager.instance.UseItem(price.itemId, price.payNum))
        {
            UIActivityManager.Instance.AddCompetitionTimes(times);
            UIManager.instance.HidePanel(Name, false);
            if (mCallback != null) mCallback(true);
        }
        else
        {
            // Only the shortfall, lessBuyNum, is bought. A successful buy calls OnBuy again, which
            // then spends the full price.
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, (result, id, num) => { if (result) OnBuy(); });
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        if (mCallback != null) mCallback(false);
    }
}
