/*
 * Shows a panel with an item's sprite and a tip text, then leaves for the menu scene when closed.
 * Show opens the panel and fills it through the singleton set in Awake, so the panel must have
 * awoken before Show runs. OnClose hides this panel and the game-run panel and passes OnMenuLoaded
 * to the scene change.
 */
using UnityEngine;

public class BuyItemTipUI : MonoBehaviour {

    const string Name = "BuyItemTipPanel";

    public UILabel tipInfo;
    public UISprite itemSprite;
    public static BuyItemTipUI instance;
	void Awake () {
        instance = this;
	}

    public static void Show(int itemid,string tipinfo)
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(itemid,tipinfo);
    }

    public void ShowPage(int itemid,string tipinfo)
    {
        this.tipInfo.text = tipinfo;
        Item curItem = ItemManager.instance.GetItem(itemid);
        itemSprite.spriteName = curItem.spriteName;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
        LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        UIManager.instance.HidePanel("GameRunPanel");
    }

    private void OnMenuLoaded()
    {
        Debug.Log("GameOverUI : OnMenuLoaded");
        UIManager.instance.HidePanel("GameOverPanel");
        GameObject.Find("Start").SendMessage("BackZoomIn");
    }
}
