/*
 * Level list of the level mode. Show opens the panel, rebuilds its rows from ModelLevelManager's
 * levels and the completion stars, then lets StoryManager show its story panel. Clicking a level
 * checks the lock, stores it as current and enters it, at once or after a story panel ends.
 */
using UnityEngine;

// The level list of the level mode: each level with its stars and lock state.
public class ModelLevel_Gamelevel : MonoBehaviour
{
    public const string Name = "ModelLevelListPanel";
    public static ModelLevel_Gamelevel instance;

    public Transform grid;
    public UILabel allStarLabel;
    public UILabel focusLabel;

    void Awake()
    {
        instance = this;
    }

    // fromLevel: back from a level, so the played level is in focus instead of the next one to challenge.
    public static void Show(bool fromLevel)
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.Refresh(fromLevel);
        StoryManager.instance.ShowStoryPanel();
    }

    public void Refresh(bool fromLevel)
    {
        ModelLevelManager mgr = ModelLevelManager.instance;
        // Levels whose id is above this value are shown locked; OnLevelClick applies the same
        // test.
        int open = mgr.lastLevelIndex();
        GameObject itemPrefab = Resources.Load<GameObject>("UI/ModelLevelItem");
        for (int i = 0; i < mgr.getLevelNumber(); i++)
        {
            ModelLevelGameMessage lv = mgr.levels[i];
            // Rows are reused by position, and a prefab row is added only when the grid has fewer
            // children than levels.
            Transform item = i < grid.childCount ? grid.GetChild(i) : NGUITools.AddChild(grid.gameObject, itemPrefab).transform;
            item.gameObject.name = "level" + lv.levelId;
            item.Find("name").GetComponent<UILabel>().text = lv.levelId + "." + lv.name;
            // The sprite name follows the star count, e.g. 2 stars gives star2.
            item.Find("star").GetComponent<UISprite>().spriteName = "star" + ModelLevelCompleteManager.instance.GetStarNum(lv.levelId);
            item.Find("lock").gameObject.SetActive(lv.levelId > open);
        }
        // At most three stars per level, so 10 levels read "x/30".
        allStarLabel.text = ModelLevelCompleteManager.instance.GetAllStarNumber() + "/" + mgr.getLevelNumber() * 3;
        focusLabel.text = "第" + (fromLevel ? mgr.CurLevelID : mgr.getNextChanllegeLevel()) + "关";
    }

    public void OnLevelClick(int levelId)
    {
        if (levelId > ModelLevelManager.instance.lastLevelIndex())
        {
            UIManager.instance.showAlertTip("关卡未开启");
            return;
        }
        ModelLevelManager.instance.CurLevelID = levelId;
        // If a story panel opens it is handed EnterLevel to call afterwards; otherwise the level
        // starts at once.
        if (!StoryManager.instance.IsShowStoryPanelBegin(EnterLevel))
        {
            EnterLevel();
        }
    }

    void EnterLevel()
    {
        UIManager.instance.HidePanel(Name, false);
        ModelLevelManager.instance.levelInterface.EnterModelLevel();
        UI_ModelLevelShowPanel.Show();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
