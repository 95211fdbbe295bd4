/*
 * Draws a PayPrice as a money amount with no icon, a free label when nothing is owed, or the count
 * beside the currency item's sprite.
 */
using UnityEngine;

// A price with its currency icon.
public class PriceItem : MonoBehaviour
{
    public UILabel num;
    public UISprite icon;

    public void Refresh(PayPrice price)
    {
        // Any pay type other than none is drawn as money.
        if (price.payType != PayType.none)
        {
            num.text = price.money + "元";
            icon.gameObject.SetActive(false);
        }
        else if (price.payNum <= 0)
        {
            num.text = "免费";
            icon.gameObject.SetActive(false);
        }
        else
        {
            num.text = price.payNum.ToString();
            icon.spriteName = ItemManager.instance.GetItem(price.itemId).spriteName;
            icon.gameObject.SetActive(true);
        }
    }
}
