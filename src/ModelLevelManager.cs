using System.Collections.Generic;
using UnityEngine;

// Levels of the level mode (ModelLevelConfig), the current level, and its settlement.
public class ModelLevelManager
{
    public static ModelLevelManager instance;
    public ModelLevelInterface levelInterface;
    public int CurLevelID = 1;
    public List<ModelLevelGameMessage> levels = new List<ModelLevelGameMessage>();

    public ModelLevelManager(ModelLevelInterface inf)
    {
        instance = this;
        levelInterface = inf;
        FileUtil.loadConfig("ModelLevelConfig", ref levels, null);
    }

    public int getLevelNumber()
    {
        return levels.Count;
    }

    // 1-based number of the last open level (the count of open levels).
    public int lastLevelIndex()
    {
        return ModelLevelCompleteManager.instance.NextChallengeLevel();
    }

    // The first open level without a star yet, else the last open one.
    public int getNextChanllegeLevel()
    {
        int last = lastLevelIndex();
        for (int i = 1; i < last; i++)
        {
            if (ModelLevelCompleteManager.instance.GetStarNum(i) == 0) return i;
        }
        return last;
    }

    public ModelLevelGameMessage GetLevel(int levelId)
    {
        return levels.Find(l => l.levelId == levelId);
    }

    // The current level's message, or the next challenge level's.
    public ModelLevelGameMessage getModelLevelGameMessage(bool isCurLevel)
    {
        return GetLevel(isCurLevel ? CurLevelID : getNextChanllegeLevel());
    }

    public bool IsDegreeBought(int levelId)
    {
        return PlayerUtils.GetInt("LevelDegree_" + levelId, 0) == 1;
    }

    public void BuyCurLvelDegree(int levelId)
    {
        PlayerUtils.Save("LevelDegree_" + levelId, 1);
        GameEventDispatcher.dispatcherEvent(UI_LevelDegreeBuyEvent.EVENT_TYPE, new UI_LevelDegreeBuyEvent(levelId));
    }

    public GameObject GetCardPrefab()
    {
        return Resources.Load<GameObject>("UI/PushCard");
    }

    public GameObject GetRolePropertyEffect()
    {
        return Resources.Load<GameObject>("UI/RolePropertyEffect");
    }

    public int GetVipReward(int rewardNum)
    {
        VipLevelConfig c = VipManager.instance.GetConfig(VipManager.instance.getVipLevel());
        return c != null ? rewardNum * c.rewardPercent / 100 : 0;
    }

    public ModelLevelShowMessage getLevelShowMessage()
    {
        ModelLevelGameMessage lv = GetLevel(CurLevelID);
        ModelLevelShowMessage m = new ModelLevelShowMessage();
        m.levelId = lv.levelId;
        m.name = lv.name;
        m.target = lv.target;
        m.starNum = ModelLevelCompleteManager.instance.GetStarNum(CurLevelID);
        m.starPoints = lv.GetStarPoints(IsDegreeBought(CurLevelID));
        m.isTimeLimit = lv.IsTimeLimit;
        m.vipLevel = VipManager.instance.getVipLevel();
        m.vipRewardNum = GetVipReward(lv.rewardNum);
        return m;
    }

    // Settles a run of the current level from the points reached: stars, best score, next level, rewards.
    public GameOverMessage gameOverAndGetReward(int point)
    {
        ModelLevelGameMessage lv = GetLevel(CurLevelID);
        GameOverMessage m = new GameOverMessage();
        m.levelId = CurLevelID;
        m.score = point;
        m.isTimeLimit = lv.IsTimeLimit;
        m.starNum = lv.GetStarNum(point, IsDegreeBought(CurLevelID));
        ModelLevelCompleteManager.instance.UpdateMessage(point, m.starNum, lv.IsTimeLimit, m.starNum > 0 && CurLevelID < getLevelNumber());
        bool win = m.starNum > 0;
        if (win)
        {
            m.rewardItemId = lv.rewardItemId;
            m.rewardNum = lv.rewardNum;
            m.vipRewardNum = GetVipReward(lv.rewardNum);
            ItemManager.instance.AddItem(m.rewardItemId, m.rewardNum + m.vipRewardNum);
        }
        levelInterface.PlayGameResultVoice(win);
        levelInterface.SendGameOverLog(win);
        return m;
    }

    // After a VIP level up on the result panel: grants what the new VIP level adds to this result.
    public void UpdateVIPFromResultPanle()
    {
        UI_ModelLevelResultPanel panel = UI_ModelLevelResultPanel.instance;
        GameOverMessage m = panel.message;
        if (!panel.getNowLevelVIPReward && m.starNum > 0)
        {
            int vip = GetVipReward(m.rewardNum);
            ItemManager.instance.AddItem(m.rewardItemId, vip - m.vipRewardNum);
            m.vipRewardNum = vip;
            panel.getNowLevelVIPReward = true;
        }
        panel.Flush();
    }
}
