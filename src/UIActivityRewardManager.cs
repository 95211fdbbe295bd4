/*
 * Keeps the list of rank-range rewards for the activity and the countdown to the next reward
 * collection, in a singleton created on first use. The constructor fills the list from the local
 * config, and the config loader's update callback refills it. OnGotServerRewardData replaces it
 * with server data. Parse turns a server reward object into an ActivityRewardItem, and Init
 * expands that item's "id_count" text into Item objects. Setting NextRewardTime fixes the
 * collection moment and broadcasts OnRewardCollectionTimeChanged, which the panel and the timer
 * read through CanCollection.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

//活动的中的奖励
public class UIActivityRewardManager {
    private static UIActivityRewardManager instance;
    private DateTime canGetRewardTime;
    private List<ActivityRewardItem> rewards = new List<ActivityRewardItem>();
    /// <summary>
    /// Returned by GetPrefectReward when no range matches. Every pair has id -1, so Init yields no
    /// items, and the panel tells this object apart by reference.
    /// </summary>
    public ActivityRewardItem EMPTY_REWARD = new ActivityRewardItem() { id = -1, fromRank = 1, toRank = 99999, rewardItemStrs = "-1_-1,-1_-1,-1_-1,-1_-1" };
    private const string ActivityRewardCfgName = "ActivityRewardCfg";
    private long getRewardTime = 0;
    private UIActivityRewardManager() {
        LoadCfg();
        EMPTY_REWARD.Init();
    }
    public static UIActivityRewardManager Instance {
        get {
            if (null == instance) {
                instance = new UIActivityRewardManager();
            }
            return instance;
        }
    }

    public void Initialize() {

    }

    public void OnGotServerRewardData(JsonData datas) {
        // A null or empty array leaves the current rewards alone. Only a non-empty array clears
        // them first, so the list is replaced rather than added to.
        if (datas != null) {
            int count = datas.Count;
            if (count > 0) {
                rewards.Clear();
            }
            for (int i = 0; i < count; i++) {
                JsonData item = datas[i];
                ActivityRewardItem reward = UIActivityRewardManager.Parse(item);
                rewards.Add(reward);
            }
        }
    }

    /// <summary>
    /// int.Parse throws on a non-numeric id or rank, so the server object must hold numbers in "id"
    /// and "num".
    /// </summary>
    public static ActivityRewardItem Parse(JsonData rewardObj) {
        ActivityRewardItem reward = new ActivityRewardItem();
        reward.id = int.Parse(rewardObj["id"].ToString());
        string rankText = rewardObj["num"].ToString();
        // "num" is a single rank or a range: "4-10" gives fromRank 4 and toRank 10, while "5" sets
        // both to 5.
        string[] range = rankText.Split('-');
        if (range.Length > 1) {
            reward.fromRank = int.Parse(range[0]);
            reward.toRank = int.Parse(range[1]);
        }
        else {
            reward.fromRank = reward.toRank = int.Parse(range[0]);
        }
        JsonData rewardData = rewardObj["reward"];
        int rewardCount = rewardData.Count;
        for (int i = 0; i < rewardCount; i++) {
            // Each entry is appended with a trailing comma, e.g. "3_100,7_2,". The empty last pair
            // yields no item in Init.
            reward.rewardItemStrs = reward.rewardItemStrs + rewardData[i].ToString() + ",";
        }
        reward.Init();
        return reward;
    }

    private void LoadCfg() {
        List<ActivityRewardItem> items = new List<ActivityRewardItem>();
        // OnCfgUpdated is registered so that a later update of this config reloads the list. An
        // empty or missing config keeps the current rewards.
        FileUtil.loadConfig(ActivityRewardCfgName, ref items, OnCfgUpdated, false);
        if (items != null && items.Count > 0) {
            rewards.Clear();
            int count = items.Count;
            ActivityRewardItem item;
            for (int i = 0; i < count; i++) {
                item = items[i];
                item.Init();
                rewards.Add(item);
            }
        }
    }

    private void OnCfgUpdated(string cfgName) {
        if(cfgName == ActivityRewardCfgName){
            LoadCfg();
        }
    }

    /// <summary>
    /// Returns the first reward in list order whose inclusive range holds rank. For example, rank 7
    /// matches 4-10 unless an earlier entry also covers 7.
    /// </summary>
    public ActivityRewardItem GetPrefectReward(int rank) {
        int count = rewards.Count;
        ActivityRewardItem item;
        for (int i = 0; i < count; i++) {
            item = rewards[i];
            if (item.fromRank <= rank && item.toRank >= rank) {
                return item;
            }
        }
        return EMPTY_REWARD;
    }

    public List<ActivityRewardItem> GetAllRewards() {
        return rewards;
    }

    public long NextRewardTime {
        get { return getRewardTime; }
        set {
            getRewardTime = value;
            // value counts seconds from now. 3600 puts the collection moment one hour ahead, so
            // CanCollection stays false until then; 0 makes it true at once.
            canGetRewardTime = DateTime.Now.AddSeconds(value);
            GameEventDispatcher.dispatcherEvent("OnRewardCollectionTimeChanged", new OnRewardCollectionTimeChanged(CanCollection));
        }
    }

    public DateTime GetCanRewardTime() {
        return canGetRewardTime;
    }
    //最后一次领取时间
    public DateTime LastCollectionTime {
        get {
            string dt = PlayerUtils.GetString("last_reward_refresh_time", "");
            DateTime lt = DateTime.Now;
            // A missing or unparseable stored value falls back to the current time.
            if (!string.IsNullOrEmpty(dt)) {
                try {
                    lt = DateTime.Parse(dt);
                }
                catch (Exception) {
                    lt = DateTime.Now;
                }
            }
            return lt;
        }
        set {
            string dt = ""; ;
            int year = value.Year;
            int month = value.Month;
            int day = value.Day;
            int hour = value.Hour;
            int minute = value.Minute;
            int second = value.Second;
            // Fields are written without zero padding, so a single-digit month is one digit. The
            // getter reads this text back with DateTime.Parse.
            dt = year + "-" + month + "-" + day + " " + hour + ":" + minute + ":" + second;
            PlayerUtils.Save("last_reward_refresh_time", dt);
        }
    }

    public bool CanCollection {
        get {
            // A negative time blocks collection whatever the stored moment is.
            if (NextRewardTime < 0) {
                return false;
            }
            return (instance.GetCanRewardTime().Subtract(DateTime.Now)).TotalSeconds <= 0;
        }
    }

    public static void CreateDefaultActivityRewardCfg() {
        List<ActivityRewardItem> items = new List<ActivityRewardItem>();
        // Four default entries, each with id 0, ranks 0 to 10 and no reward text.
        items.Add(new ActivityRewardItem());
        items.Add(new ActivityRewardItem());
        items.Add(new ActivityRewardItem());
        items.Add(new ActivityRewardItem());
        FileUtil.writeConfigToFile(ActivityRewardCfgName, items, false);
    }
}

[System.Serializable]
public class ActivityRewardItem {
    public int id = 0;
    public int fromRank = 0;
    public int toRank = 10;
    public string rewardItemStrs = "";
    private List<Item> rewardItems = new List<Item>();
    public List<Item> getRewardItems() {
        return rewardItems;
    }
    public void Init() {
        // Each comma-separated pair is "id_count", so "3_100" clones 100 of item 3. A pair adds
        // nothing when its id or count is zero or less, when its text won't parse, or when it has
        // no underscore; that last case raises an index error that the empty catch swallows.
        string[] pairs = rewardItemStrs.Split(',');
        int pairCount = pairs.Length;
        int id = -1;
        int count = 0;
        for (int i = 0; i < pairCount; i++) {
            try {
                Item item = null;
                string pair = pairs[i];
                string[] item_infos = pair.Split('_');
                int.TryParse(item_infos[0], out id);
                int.TryParse(item_infos[1], out count);
                if (id > 0 && count > 0) {
                    item = ItemManager.instance.CloneItem(id, count);
                }
                // A null result from CloneItem is skipped.
                if (item != null) {
                    rewardItems.Add(item);
                }
            }
            catch (Exception) {
            }
        }
    }
}
