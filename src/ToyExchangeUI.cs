/*
 * Lists the player's four toy card counts each time the panel is enabled and offers an exchange
 * through the SDK.
 */
using UnityEngine;

public class ToyExchangeUI : MonoBehaviour {

    public UILabel toyCard1Num;
    public UILabel toyCard2Num;
    public UILabel toyCard3Num;
    public UILabel toyCard4Num;

    public UILabel exchangeLabel;
    public UIButton exchageButton;

    void OnEnable()
    {
        // Counts are read only on enable, so the panel shows them as they were when it opened.
        toyCard1Num.text = ItemManager.instance.GetItem(ItemID.ToyCard1).Count.ToString() + "张";
        toyCard2Num.text = ItemManager.instance.GetItem(ItemID.ToyCard2).Count.ToString() + "张";
        toyCard3Num.text = ItemManager.instance.GetItem(ItemID.ToyCard3).Count.ToString() + "张";
        toyCard4Num.text = ItemManager.instance.GetItem(ItemID.ToyCard4).Count.ToString() + "张";

        // Exactly one of the two is shown: the label when IsCM is true, the exchange button
        // otherwise.
        exchangeLabel.gameObject.SetActive(AldeniaManager.instance.aldeniaSDK.IsCM());
        exchageButton.gameObject.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
    }

    public void OnExchange(){
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "exchange");
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("ToyExchangePanel",false);
    }
}
