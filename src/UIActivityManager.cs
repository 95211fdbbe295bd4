/*
 * Caches competition data from the server: self and ranks come from GetActivityRankData, and
 * chanllengers from GetChanllenges. ClearData drops them together so the next view fetches again.
 * Server calls go through the SDK's Request, whose second function receives the first one's
 * result. Daily counters live in PlayerPrefs under keys with today's date appended, so they start
 * at zero on a new day without any reset. Open state, the daily allowance and the unlock rate are
 * read from the server on every access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// the competition: own place, opponents, daily challenge times and joins, open state; data from the competition server
public class UIActivityManager
{
    public static UIActivityManager Instance;
    /// <summary>
    /// Null until rank data arrives; HaveData tests this.
    /// </summary>
    ActivityRankItem self;
    List<ActivityRankItem> ranks;
    List<ActivityRankItem> chanllengers;
    /// <summary>
    /// userIds to leave out of the opponent search; ClearData keeps them.
    /// </summary>
    HashSet<int> ignores = new HashSet<int>();
    /// <summary>
    /// True while an opponent request is pending, so repeat calls send no second request.
    /// </summary>
    bool asking;

    AldeniaSDK Sdk { get { return AldeniaManager.instance.aldeniaSDK; } }
    AldeniaServer Server { get { return AldeniaManager.instance.server; } }

    // joins the competition with the avatar and the current role's fight value, and takes the server's reward tiers
    public void LoginIn()
    {
        int fightValue = RolePropertyManager.instance.GetRoleProperty(GameDataManager.getCurrentRoleId()).FightValue;
        Sdk.Request(s =>
        {
            // Logs in with the saved avatar, then puts the current role's fight value on the
            // player's own entry.
            s.Login().avatarId = Avatarid;
            s.self.fightValue = fightValue;
            return s.settings["rewards"];
        }, rewards => UIActivityRewardManager.Instance.OnGotServerRewardData(rewards));
    }

    public bool HaveData()
    {
        return self != null;
    }

    public void ClearData()
    {
        self = null;
        ranks = null;
        chanllengers = null;
    }

    public void GetActivityRankData(CallBack_Void_B callback)
    {
        Sdk.Request(s => s.TopCompetition(s.Int("rankSize")), top =>
        {
            ranks = top.ConvertAll(Item);
            self = Item(Server.self);
            callback(true);
        });
    }

    static ActivityRankItem Item(AldeniaServer.Player p)
    {
        return new ActivityRankItem { userId = p.userId, nickName = p.nickName, rank = p.pkRank, score = p.score, avatarId = p.avatarId, fightValue = p.fightValue };
    }

    public ActivityRankItem GetSelfRankData()
    {
        return self;
    }

    public List<ActivityRankItem> GetRanks()
    {
        return ranks;
    }

    public ActivityRankItem GetRankData(int userId)
    {
        // Searches opponents first, then ranks, then self, skipping null lists; returns null when
        // the id is found nowhere.
        foreach (List<ActivityRankItem> list in new[] { chanllengers, ranks })
            if (list != null)
                foreach (ActivityRankItem item in list)
                    if (item.userId == userId) return item;
        return self != null && self.userId == userId ? self : null;
    }

    // the opponents held now; when there are none they are asked for and the callback runs with the answer
    public List<ActivityRankItem> GetChanllenges(CallBack_Void_B callback)
    {
        // The first call returns null and the list arrives in the callback. A call made while a
        // request is pending also returns null, and its callback is never run.
        if (chanllengers == null && !asking)
        {
            asking = true;
            Sdk.Request(s =>
            {
                int n = s.Int("opponents");
                List<AldeniaServer.Player> found = s.Opponents(n, ignores);
                // When ignoring leaves too few, the ignore set is cleared and the search runs once
                // more. For example, 5 wanted and 2 found leads to a second search without
                // exclusions.
                if (found.Count < n && ignores.Count > 0)
                {
                    ignores.Clear();
                    found = s.Opponents(n, ignores);
                }
                return found;
            }, found =>
            {
                asking = false;
                chanllengers = found.ConvertAll(Item);
                // The callback gets false when the server found no opponents.
                callback(chanllengers.Count > 0);
            });
        }
        return chanllengers;
    }

    // "换一批": the opponents shown now are left out of the next batch
    public void IgnoreRanks()
    {
        if (chanllengers != null)
            foreach (ActivityRankItem item in chanllengers) ignores.Add(item.userId);
        // Setting this to null makes the next GetChanllenges call fetch a new batch.
        chanllengers = null;
    }

    static string Today(string key)
    {
        // Appends the current date as yyyyMMdd, so each day reads and writes its own key.
        return key + DateTime.Now.ToString("yyyyMMdd");
    }

    public int TodayJoinActivityCount
    {
        get { return PlayerPrefs.GetInt(Today("pk_join"), 0); }
        set { PlayerPrefs.SetInt(Today("pk_join"), value); }
    }

    /// <summary>
    /// Holds today's count of used challenges under pk_used.
    /// </summary>
    public int HasCompetitionTimes
    {
        get { return PlayerPrefs.GetInt(Today("pk_used"), 0); }
        set { PlayerPrefs.SetInt(Today("pk_used"), value); }
    }

    public int CanCompetitionTimeTotal
    {
        // The total is the server's daily allowance plus the times bought today; for example, 5
        // daily plus 3 bought gives 8.
        get { return Server.Int("dailyChallengeTimes") + PlayerPrefs.GetInt(Today("pk_bought"), 0); }
    }

    public void AddCompetitionTimes(int times)
    {
        PlayerPrefs.SetInt(Today("pk_bought"), PlayerPrefs.GetInt(Today("pk_bought"), 0) + times);
    }

    public ActivityStatus IsActivityOpen
    {
        get
        {
            // Before the start it is not open, after the end it is expired, and at the end instant
            // itself it is still open.
            if (DateTime.Now < Server.Date("activityStart")) return ActivityStatus.未开启;
            return DateTime.Now > Server.Date("activityEnd") ? ActivityStatus.已过期 : ActivityStatus.开启;
        }
    }

    public int GetVSUnLockRolrRate
    {
        get { return Server.Int("vsUnlockRoleRate"); }
    }

    public int Avatarid
    {
        get { return PlayerPrefs.GetInt("pk_avatar", 0); }
        set
        {
            PlayerPrefs.SetInt("pk_avatar", value);
            // Setting the avatar also writes it onto the server's own player.
            Server.self.avatarId = value;
        }
    }

    public bool HasUpdateUserInfo
    {
        // Stored as 1 or 0.
        get { return PlayerPrefs.GetInt("pk_user_info", 0) == 1; }
        set { PlayerPrefs.SetInt("pk_user_info", value ? 1 : 0); }
    }
}
