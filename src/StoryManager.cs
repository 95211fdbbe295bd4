/*
 * Turns "StoryConfig" rows into dialogue scripts and shows them once per level. Each StoryClass
 * splits one row's parallel delimited fields into TalkContent lines. StoryManager builds all of
 * them in Initialize and finds one by level and position. Position 1 is shown through
 * ShowStoryPanel for the last level index, and position 2 through IsShowStoryPanelBegin for the
 * current level. Persisted high-water marks stop a story from repeating, and the caller's callback
 * waits until DoCallBack runs it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StoryClass {
    public int levelId;

    public int storyPosition;

    public TalkContent[] contentArry;

    public StoryClass(StoryConfig sc) {
        levelId = sc.levelID;
        storyPosition = sc.storyPosition;

        // Content, offsets and sounds are split on '_', while icons and role names are split on
        // ','. "a_b" with "x,y" gives two lines each.
        string[] conArry = sc.storyContent.Split('_');
        string[] iconArry = sc.storyIcon.Split(',');
        string[] roleNameArry = sc.RoleName.Split(',');
        string[] offArry = sc.offset.Split('_');
        string[] souArry = sc.sounds.Split('_');

        // All five fields must give the same count. A mismatch logs which field pair differs and
        // leaves contentArry null.
        if (conArry.Length == iconArry.Length) {
            if (offArry.Length == iconArry.Length) {
                if (offArry.Length == souArry.Length) {
                    if (souArry.Length == roleNameArry.Length) {
                        contentArry = new TalkContent[offArry.Length];
                        for (int j = 0; j < offArry.Length; j++)
                        {
                            contentArry[j] = new TalkContent(conArry[j], iconArry[j], offArry[j],souArry[j], roleNameArry[j]);
                        }
                    } else {
                        Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 人物名字");
                    }
                } else {
                    Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 声音");
                }
            } else {
                Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 上下位置");
            }
        } else {
            Debug.LogError("剧情配置表 内容数量错了 是第" + levelId + "关位置" + storyPosition + "的数据 内容和头像");
        }
    }
}

public class StoryConfig{
    public int levelID;

    public int storyPosition;

    public string storyContent;

    public string storyIcon;

    public string RoleName;

    public string offset;

    public string sounds;
}

public class TalkContent {
    public string content;
    public string iconSprite;
    public string RoleName;
    public float offset;
    public int soundId;

    public string[] contentArr;
    public string[] soundArry;

    public TalkContent(string con, string ic, string off,string sou,string roleName) {
        content = con;
        // Content and sound are further split on '#' into sub-parts.
        contentArr = con.Split('#');
        iconSprite = ic;
        offset = float.Parse(off);
        // int.Parse reads the whole sound field, so each entry must be a plain integer here even
        // though soundArry splits it on '#'.
        soundId = int.Parse(sou);
        soundArry = sou.Split('#');
        RoleName = roleName;
    }

}

public class StoryManager:MonoBehaviour {
    public static StoryManager instance;

    public StoryClass[] storys;
    public List<StoryConfig> scs;
    private AfterStory OnStoryFinished = null;//剧情播放完开始游戏

    public delegate void AfterStory();

    void Awake()
    {
        // The instance awakened last becomes the static instance.
        instance = this;
    }

    public void Initialize()
    {
        List<StoryConfig> storyConfigs = new List<StoryConfig>();
        // loadConfig fills the list through ref. OnCfgUpdateResult calls Initialize again, so a
        // config update rebuilds scs and storys.
        FileUtil.loadConfig("StoryConfig", ref storyConfigs, OnCfgUpdateResult);
        scs = storyConfigs;

        storys = new StoryClass[storyConfigs.Count];
        for (int i = 0, len = storyConfigs.Count; i < len; i++) {
            storys[i] = new StoryClass(storyConfigs[i]);
        }
    }


    private void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == "StoryConfig")
        {
            Initialize();
        }
    }

    /// <summary>
    /// 获取故事脚本
    /// </summary>
    /// <param name="levelId">Level identifier.</param>
    /// <param name="position">Position.</param>
    public StoryClass GetStory(int levelId, int position) {
        // Linear search that returns the first match, or null when none matches. Initialize must
        // have run before this.
        for (int i = 0; i < storys.Length; i++) {
            if (storys[i].levelId == levelId && storys[i].storyPosition == position)
            {
                return storys[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 展示故事面板
    /// </summary>
	public void ShowStoryPanel(AfterStory _callBack = null)
    {
        // The callback is stored even when no story is shown, and it runs only when DoCallBack is
        // called.
        OnStoryFinished = _callBack;

        int levelID = ModelLevelManager.instance.lastLevelIndex();
        StoryClass curStory =  instance.GetStory(levelID, 1);

        // LastStoryFrontLevel holds the highest level whose story has been shown. If it is 3,
        // level 3 is skipped, while level 4 shows its story and stores 4.
        if (curStory != null && levelID > LastStoryFrontLevel) {
            LastStoryFrontLevel = levelID;
            UIManager.instance.ShowPanel("StoryPanel");
            StoryPanel.instance.Refresh(curStory);
        }
    }

    public bool IsShowStoryPanelBegin(AfterStory _callBack = null) {
        OnStoryFinished = _callBack;

        int curLevel = ModelLevelManager.instance.CurLevelID;
        StoryClass curStory = instance.GetStory(curLevel, 2);

        // Same rule for the position-2 story. The return value tells the caller whether a story
        // panel opened.
        if (curStory != null && curLevel > LastStoryBeginLevel) {
            LastStoryBeginLevel = curLevel;
            UIManager.instance.ShowPanel("StoryPanel");
            StoryPanel.instance.Refresh(curStory);
            return true;
        } else {
            return false;
        }
    }

    public void DoCallBack()
    {
        // Cleared after running, so one stored callback runs at most once.
        if (OnStoryFinished != null)
        {
            OnStoryFinished();
            OnStoryFinished = null;
        }
    }

    /// <summary>
    /// Read from and written to player storage on every access. The default 0 lets any level id
    /// above 0 qualify.
    /// </summary>
    public int LastStoryFrontLevel
    {
        get
        {
            return PlayerUtils.GetInt("LastStoryFrontLevel", 0);
        }

        set
        {
            PlayerUtils.Save("LastStoryFrontLevel", value);
        }
    }
    public int LastStoryBeginLevel
    {
        get
        {
            return PlayerUtils.GetInt("LastStoryBeginLevel",0);
        }

        set
        {
            PlayerUtils.Save("LastStoryBeginLevel", value);
        }
    }
    public int LastStorySpecialLevel
    {
        get
        {
            return PlayerUtils.GetInt("LastStorySpecialLevel", 0);
        }

        set
        {
            PlayerUtils.Save("LastStorySpecialLevel", value);
        }
    }
}
