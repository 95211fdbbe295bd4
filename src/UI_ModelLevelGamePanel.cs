using UnityEngine;

// The level HUD: the level, the points of the run (seconds in a timed level) and the stars they reach.
public class UI_ModelLevelGamePanel : MonoBehaviour
{
    public const string Name = "ModelLevelGamePanel";
    public static UI_ModelLevelGamePanel instance;

    public UILabel levelLabel;
    public UILabel pointLabel;
    public UISprite starSprite;
    private ModelLevelGameMessage level;

    void Awake()
    {
        instance = this;
    }

    public void ResetValue()
    {
        level = ModelLevelManager.instance.getModelLevelGameMessage(true);
        levelLabel.text = "第" + level.levelId + "关 " + level.target;
        pointLabel.text = "0";
        starSprite.spriteName = "star0";
    }

    void Update()
    {
        if (level == null || !LTUIInterface.instance.IsGameRunState()) return;
        // A timed level's point is the run's seconds.
        int point = level.IsTimeLimit ? LTUIInterface.instance.mInf.GetRunSeconds() : LTUIInterface.instance.GetPlayerRunScore();
        pointLabel.text = "" + point;
        starSprite.spriteName = "star" + level.GetStarNum(point, ModelLevelManager.instance.IsDegreeBought(level.levelId));
    }

    public void OnPause()
    {
        ModelLevelManager.instance.levelInterface.GamePanelOnClose();
    }
}
