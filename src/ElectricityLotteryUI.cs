using UnityEngine;

// The electricity panel: the counts of the five electric parts (items DIANLIANGLI .. DIANLIANGLI + 4).
// A level's GameOver leaves the way back to it: closing it after a run goes to the menu as GameOver would have.
public class ElectricityLotteryUI : MonoBehaviour
{
    public const string Name = "ElectricityLotteryPanel";
    public UILabel[] counts;

    void OnEnable()
    {
        for (int i = 0; i < counts.Length; i++)
            counts[i].text = ItemManager.instance.GetItem((int)ItemID.DIANLIANGLI + i).Count.ToString();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        if (LTUIInterface.instance.IsRowing())
            LTUIInterface.instance.GotoMenuScene(() => GameObject.Find("Start").SendMessage("ZoomIn"));
    }
}
