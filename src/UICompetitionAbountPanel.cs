/*
 * Shows the competition rules panel at depth 2000. Each time it is enabled, its text is filled
 * from the server parameter "UIPKActivityRule", or from the built-in rules if that parameter gives
 * none.
 */
using UnityEngine;

public class UICompetitionAbountPanel : MonoBehaviour {

    private const string Name = "CompetitionAbountPanel";

    public UILabel content;

    public static void Show() {
        UIManager.instance.ShowPanel(Name, 2000);
    }

    void OnEnable() {
        content.text =  ServerData.GetStringParam("UIPKActivityRule","1.玩家每天可以挑战3次对手。\n\n 2.挑战成功后，玩家的名次会得到提升，不同名次的玩家对应的奖励也会不同。\n\n 3.玩家每隔 3天可以领取固定的排名奖励。\n\n 4.你可以通过“换一批”按钮刷新不同名次的对手。");
    }

    public void OnClose() {
        UIManager.instance.HidePanel(Name, true);
    }
}
