/*
 * Keeps one completion record per level (stars, best score and whether the level may be
 * challenged) in a list indexed by level id minus one, and stores the whole list under one player
 * key as a '#'-joined string. Init must run before anything else: Read rebuilds the list from
 * saved data or from defaults, and openLevel then unlocks levels by challenge card count.
 * openLevel runs again whenever that item's count changes. UpdateMessage and UpdateMessageStar
 * change the current level's record and re-save the whole list on every call. The single instance
 * is created on first access.
 */
using System.Collections.Generic;

public class ModelLevelCompleteManager
{
    private const string COMPLETE_MESSAGE = "complete_message";
    /// <summary>
    /// Position i holds the record of level i + 1, after Read has padded the list and sorted it.
    /// </summary>
    private List<ModelLevelCompleteMessage> completeMessages;//通关消息

    public void UpdateMessage(int score, int starNum, bool isTimeLimit,bool isOpenNext)
    {
        // Level ids start at 1, so level 3 reads index 2.
        ModelLevelCompleteMessage msg = completeMessages[ModelLevelManager.instance.CurLevelID - 1];//开始是从第一章开始算的

        // Stars only rise, so a replay with 1 star keeps an earlier 3.
        if (msg.StarNum < starNum)
        {
            msg.StarNum = starNum;
        }
       
        // In timed levels a smaller positive score replaces the record: best 40 and score 35
        // stores 35. A stored 0 counts as no record, so any positive score replaces it, and a
        // score of 0 is never kept.
        if (isTimeLimit == true && score > 0 && ((score < msg.BestScore) || msg.BestScore== 0)) {
            msg.BestScore = score;
        }
        else if (isTimeLimit == false && score > msg.BestScore)
        {
            msg.BestScore = score;
        }
            // Index CurLevelID is the next level's record. The challenge card is granted only the
            // first time that record becomes challengeable.
            if (isOpenNext && completeMessages[ModelLevelManager.instance.CurLevelID].CanChallenge == false)
            {
                //第一次开启下一关
                //奖励挑战卡
                ItemManager.instance.AddItem(ItemID.CHALLENGE_CARD, 1);
                //存储可挑战消息
                completeMessages[ModelLevelManager.instance.CurLevelID].CanChallenge = true;

            }
        // Every update writes the full list back, not just the changed record.
        Save();
    }

    public void UpdateMessageStar(int starNum)
    {
        ModelLevelCompleteMessage msg = completeMessages[ModelLevelManager.instance.CurLevelID - 1];//开始是从第一章开始算的

        if (msg.StarNum < starNum)
        {
            msg.StarNum = starNum;
        }
        Save();
    }

    public int GetStarNum(int level)
    {
        // level is 1-based, like CurLevelID.
        return completeMessages[level - 1].StarNum;
    }

    /// <summary>
    /// 返回下一个可挑战关卡的index
    /// </summary>
    public int NextChallengeLevel()
    {
        // Returns the 0-based index of the first locked record. Flags true, true, false give 2,
        // and Count is returned when every record is open.
        for (int i = 0; i < completeMessages.Count; i++) {

            if (completeMessages[i].CanChallenge == false)
                return i;

        } 
        return completeMessages.Count;
    }

    /// <summary>
    /// 获取关卡总星星数
    /// </summary>
    public int GetAllStarNumber()
    {
        int num = 0;
        for (int i = 0; i < completeMessages.Count; i++)
        {
            num += completeMessages[i].StarNum;
        }
        return num;
    }

    private static ModelLevelCompleteManager _instance;
    /// <summary>
    /// The constructor is private, so the instance property is the only way to get an instance.
    /// </summary>
    private ModelLevelCompleteManager() { }

    public static ModelLevelCompleteManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ModelLevelCompleteManager();
            }
            return _instance;
        }
    }

    public void Init()
    {
        Read();

        // A change in challenge card count reopens levels through openLevel.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);

        // Runs after Read because it writes into the list that Read builds.
        openLevel();
    }

    public void OnItemCountChangeEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        int itemId = (int)e.itemId;

        if (itemId == (int)ItemID.CHALLENGE_CARD) openLevel();
    }


    private void openLevel() {
        Item itemCard = ItemManager.instance.GetItem(ItemID.CHALLENGE_CARD);

        // Opens the first min(Count, cards) records. With 3 cards, indexes 0 to 2 become
        // challengeable. Flags are only set here, never cleared.
        for (int i = 0; i < completeMessages.Count && i < itemCard.Count; ++i)
        {
            completeMessages[i].CanChallenge = true;
        }
    }

    /// <summary>
    /// 只读一次
    /// </summary>
    private void Read()
    {
        completeMessages = new List<ModelLevelCompleteMessage>();
        // Saved data is split on '#', and each piece is parsed by the record constructor. Records
        // for levels added since the last save are then appended as locked, numbered from the
        // saved count + 1.
        if (PlayerUtils.HasKey(COMPLETE_MESSAGE))
        {
            string msg = PlayerUtils.GetString(COMPLETE_MESSAGE, "");
            string[] msgs = msg.Split('#');
            foreach (string msgString in msgs)
            {
                completeMessages.Add(new ModelLevelCompleteMessage(msgString));
            }
            for (int i = completeMessages.Count;i<ModelLevelManager.instance.getLevelNumber(); i++)
            {
                completeMessages.Add(new ModelLevelCompleteMessage(i + 1, false));
            }

        }
        else
        {
            // On first run only level 1 is open.
            for (int i = 1; i <= ModelLevelManager.instance.getLevelNumber(); i++)
            {
                ModelLevelCompleteMessage msg;
                if (i == 1)
                {
                    msg = new ModelLevelCompleteMessage(i, true);
                }
                else
                {
                    msg = new ModelLevelCompleteMessage(i, false);
                }
                completeMessages.Add(msg);
            }
        }
        // Orders the records by the record type's default comparison before any index lookup.
        completeMessages.Sort();
    }
    private void Save()
    {
        // Joins the records with '#' and drops the trailing separator, which is the same format
        // Read splits.
        string msg = string.Empty;
        for (int i = 0; i < completeMessages.Count; i++)
        {
            msg += completeMessages[i].ToString() + '#';
        }
        msg = msg.Substring(0, msg.Length - 1);
        PlayerUtils.Save(COMPLETE_MESSAGE, msg);
    }
}
