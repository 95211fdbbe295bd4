/*
 * One-time lucky draw per item, with the outcome kept in PlayerPrefs under LuckDraw plus the item
 * id: 0 not drawn, 1 lost, 2 won. RefreshBtn sets the item and callback that OnClick later uses,
 * and both report whether the item was won.
 */
using UnityEngine;

// One lucky draw per item: a win gives the item for free.
public class LuckButton : MonoBehaviour
{
    public int luckChance = 10;
    int itemId;
    CallBack_Void_B callBack;

    public void RefreshBtn(CallBack_Void_B callBack, int itemId)
    {
        this.callBack = callBack;
        this.itemId = itemId;
        int drawn = PlayerPrefs.GetInt("LuckDraw" + itemId, 0);
        // Visible only until the item has been drawn once.
        gameObject.SetActive(drawn == 0);
        if (callBack != null)
        {
            callBack(drawn == 2);
        }
    }

    public void OnClick()
    {
        // Range(0, 100) yields 0 to 99, so luckChance 10 wins 10 draws in 100.
        bool lucky = Random.Range(0, 100) < luckChance;
        PlayerPrefs.SetInt("LuckDraw" + itemId, lucky ? 2 : 1);
        if (lucky)
        {
            ItemManager.instance.AddItem(itemId, 1);
            UIManager.instance.showAlertTip("恭喜你成为幸运儿");
        }
        else
        {
            UIManager.instance.showAlertTip("很遗憾，没有抽中");
        }
        Close();
        if (callBack != null)
        {
            callBack(lucky);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
