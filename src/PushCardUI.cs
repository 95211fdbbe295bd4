/*
 * Fills one offer card from a PushMessage with a name, a price label and an owned state. Each of
 * the three RefreshCard branches sets the name and decides whether the offer is already owned. The
 * vip branch also replaces the message's price id with the upgrade price. An owned offer shows the
 * isGet mark and hides the buy part.
 */
using UnityEngine;

// The card shown for level degree and VIP offers (and for buying role 101), with its own price.
public class PushCardUI : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel priceLabel;
    public GameObject buyPart;
    public GameObject isGet;

    public void RefreshCard(PushMessage m)
    {
        bool got;
        int priceId = m.priceId;
        if (m.pushType == PushType.levelDgeree)
        {
            nameLabel.text = "第" + m.itemIdOrDegree + "关难度降低";
            got = ModelLevelManager.instance.IsDegreeBought(m.itemIdOrDegree);
        }
        else if (m.pushType == PushType.vipUpgrade)
        {
            nameLabel.text = "VIP" + (VipManager.instance.getVipLevel() + 1);
            priceId = VipManager.instance.GetVipUpgradePrice();
            // The VIP card counts as owned once there is no next level, so the top VIP level never
            // shows a price.
            got = !VipManager.instance.hasNextLevel();
        }
        else
        {
            Item item = ItemManager.instance.GetItem(m.itemIdOrDegree);
            nameLabel.text = item.name;
            got = item.Count > 0;
        }
        PayConfigItem pc = PayConfigManager.getPayConfig(priceId);
        // Coin is checked before diamond, and money is the fallback. A config with no coin and no
        // diamond price always shows the money price, even when that price is 0.
        if (pc.priceInCoin > 0) priceLabel.text = pc.priceInCoin + "金币";
        else if (pc.priceInDiamond > 0) priceLabel.text = pc.priceInDiamond + "钻石";
        else priceLabel.text = "￥" + pc.priceInMoney;
        isGet.SetActive(got);
        buyPart.SetActive(!got);
    }

    /// <summary>
    /// Only turns the mark on; buyPart keeps whatever state it had.
    /// </summary>
    public void ShowIsGet()
    {
        isGet.SetActive(true);
    }

    // The card is bought: its price goes away.
    public void ShowCardBuy()
    {
        buyPart.SetActive(false);
    }
}
