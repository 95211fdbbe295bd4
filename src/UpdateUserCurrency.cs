/*
 * Shows the player's coin and diamond counts, rereading them from ItemManager every frame in
 * Update or on demand through UpdateUserCurrencyLabel.
 */
using UnityEngine;

public class UpdateUserCurrency : MonoBehaviour {

    public UILabel labelCoin;
    public UILabel labelDiamond;

    public void UpdateUserCurrencyLabel() {
        labelCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
        labelDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
    }

    // Update is called once per frame
    public void Update () {
        labelCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
        labelDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
	}
}
