using UnityEngine;

// The result of a level run: score, stars, rewards, the VIP reward or its offer, and a push offer on failure.
public class UI_ModelLevelResultPanel : MonoBehaviour
{
    public const string Name = "ModelLevelResultPanel";
    public static UI_ModelLevelResultPanel instance;

    public GameOverMessage message;
    public bool getNowLevelVIPReward;
    public UILabel levelLabel;
    public UILabel scoreLabel;
    public UISprite starSprite;
    public UILabel rewardLabel;
    public UILabel vipLabel;
    public GameObject vipButton;
    public Transform pushPos;
    private UI_CommonPushPanel pushPanel;

    void Awake()
    {
        instance = this;
    }

    public void Flush()
    {
        bool win = message.starNum > 0;
        levelLabel.text = "第" + message.levelId + "关 " + (win ? "挑战成功" : "挑战失败");
        scoreLabel.text = message.score + (message.isTimeLimit ? "秒" : "分");
        starSprite.spriteName = "star" + message.starNum;
        rewardLabel.text = win ? ItemManager.instance.GetItem(message.rewardItemId).name + "x" + message.rewardNum : "";
        vipLabel.text = message.vipRewardNum > 0 ? "VIP奖励x" + message.vipRewardNum : "VIP可获得更多奖励";
        vipButton.SetActive(win && VipManager.instance.hasNextLevel());
        PushMessage pm = win ? null : ModelLevelManager.instance.levelInterface.GetPushMessage(message.levelId, 2);
        if (pushPanel != null) Destroy(pushPanel.gameObject);
        pushPanel = null;
        if (pm == null) return;
        pushPanel = NGUITools.AddChild(pushPos.gameObject, Resources.Load<GameObject>("UI/CommonPushPanel")).GetComponent<UI_CommonPushPanel>();
        pushPanel.Init(PayPos.GAME_OVER_PAY);
        pushPanel.pushMessage = pm;
        pushPanel.ShowPushItemUI();
    }

    public void OnVipClick()
    {
        VipManager.instance.OnUpgradeVip();
    }

    // Keeps the run's coins and items: a won level back to the menu, a lost one through the zero-star settlement.
    public void OnBack()
    {
        UIManager.instance.HidePanel(Name, true);
        if (message.starNum > 0) ModelLevelManager.instance.levelInterface.GameOver();
        else ModelLevelManager.instance.levelInterface.ChallengeZeroStar();
    }
}
