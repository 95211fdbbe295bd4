/*
 * Fills the level-start panel from ModelLevelManager's show message and holds the level paused
 * until OnStart hides the panel and resumes it. Show reads instance, which only the panel's Awake
 * sets, right after ShowPanel.
 */
using UnityEngine;

// Shown when a level starts: its target, stars, VIP reward and push offer; the run waits until start.
public class UI_ModelLevelShowPanel : MonoBehaviour
{
    public const string Name = "ModelLevelShowPanel";
    public static UI_ModelLevelShowPanel instance;

    public ModelLevelShowMessage message;
    public UILabel levelLabel;
    public UILabel targetLabel;
    public UISprite starSprite;
    public UILabel vipLabel;
    public Transform pushPos;
    private UI_CommonPushPanel pushPanel;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.message = ModelLevelManager.instance.getLevelShowMessage();
        instance.Flush();
        ModelLevelManager.instance.levelInterface.PauseGame();
    }

    public void Flush()
    {
        levelLabel.text = "第" + message.levelId + "关 " + message.name;
        // Example: starPoints {60, 90, 120} give 60/90/120 after the target, followed by the
        // seconds unit when isTimeLimit is set and the minutes unit otherwise.
        targetLabel.text = message.target + " " + string.Join("/", message.starPoints) + (message.isTimeLimit ? "秒" : "分");
        starSprite.spriteName = "star" + message.starNum;
        vipLabel.text = message.vipLevel > 0 ? "VIP" + message.vipLevel + " 通关奖励+" + message.vipRewardNum : "成为VIP通关奖励更多";
        PushMessage pm = ModelLevelManager.instance.levelInterface.GetPushMessage(message.levelId, 1);
        // Each Flush removes the previous push panel first, so repeated calls never stack offers,
        // and a null push message leaves none shown.
        if (pushPanel != null) Destroy(pushPanel.gameObject);
        pushPanel = null;
        if (pm == null) return;
        pushPanel = NGUITools.AddChild(pushPos.gameObject, Resources.Load<GameObject>("UI/CommonPushPanel")).GetComponent<UI_CommonPushPanel>();
        pushPanel.Init(PayPos.PAY_POS);
        pushPanel.pushMessage = pm;
        pushPanel.ShowPushItemUI();
    }

    public void OnStart()
    {
        UIManager.instance.HidePanel(Name, true);
        ModelLevelManager.instance.levelInterface.ResumeGame();
    }
}
