/*
 * Writes one price into label, checking coin, diamond, money and fragment in that order; the first
 * above zero wins. Coin, diamond and fragment set a sprite. With needShowCurrency they show only
 * the number plus the icon; otherwise they show the number followed by the unit name. Money and
 * free write their text directly and leave the icon hidden.
 */
using UnityEngine;

// Shows a price row: coin, diamond, money, fragment or free.
public class UIPayLabel : MonoBehaviour
{
    public UILabel label;
    public UISprite currency;
    public bool needShowCurrency;

    public void BindData(PayConfigItem config)
    {
        string sprite = null;
        string unit = "";
        int num = 0;
        if (config.priceInCoin > 0)
        {
            // For example, priceInCoin 50 shows "50" with the coin sprite, or "50金币" without the
            // currency icon.
            sprite = "xr_jinbitubiao"; unit = "金币"; num = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            sprite = "xr_zuanshitubiao"; unit = "钻石"; num = config.priceInDiamond;
        }
        else if (config.priceInMoney > 0)
        {
            label.text = config.priceInMoney + "元";
        }
        else if (config.buyInFragmentId > 0)
        {
            Item fragment = ItemManager.instance.GetItem(config.buyInFragmentId);
            // A fragment price uses the fragment item's own sprite and name as its currency.
            sprite = fragment.spriteName; unit = fragment.name; num = config.priceInFragment;
        }
        else
        {
            label.text = "免费";
        }
        if (sprite != null)
        {
            label.text = needShowCurrency ? num.ToString() : num + unit;
            if (currency != null) currency.spriteName = sprite;
        }
        if (currency != null)
        {
            // The icon appears only for sprite prices when needShowCurrency is set.
            currency.gameObject.SetActive(needShowCurrency && sprite != null);
        }
    }
}
