// Stand-in for the Aldenia account/rank/competition server: players, nicknames, scores, fight values, competition places and reward clocks kept in a file beside the saved data (PlayerPrefs.aldenia.json), seeded from Resources/sdk/aldenia.json; no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

public class AldeniaServer
{
    public class Player
    {
        public int userId, avatarId, score, pkRank, roleId, fightValue;
        public string nickName;
        public DateTime lastCollect;
    }

    public JsonData settings;
    public List<Player> players = new List<Player>();
    public List<string> logs = new List<string>();
    public Player self;
    string file = PlayerPrefs.FileBeside("aldenia");

    class Saved
    {
        public int self;
        public List<Player> players;
    }

    // what the last start left, else the seed
    public AldeniaServer()
    {
        settings = JsonMapper.ToObject(Resources.Load<TextAsset>("sdk/aldenia").text);
        if (File.Exists(file))
        {
            Saved saved = JsonMapper.ToObject<Saved>(File.ReadAllText(file));
            players = saved.players;
            self = players.Find(p => p.userId == saved.self);
        }
        else
            foreach (JsonData p in settings["players"])
                players.Add(new Player { userId = (int)p["userId"], nickName = (string)p["nickName"], avatarId = (int)p["avatarId"], score = (int)p["score"], fightValue = (int)p["fightValue"], pkRank = players.Count + 1 });
    }

    void Save()
    {
        File.WriteAllText(file, JsonMapper.ToJson(new Saved { self = self.userId, players = players }));
    }

    public int Int(string key) { return (int)settings[key]; }
    public DateTime Date(string key) { return DateTime.Parse((string)settings[key]); }

    // the device's account, made on its first login and placed last in the competition
    public Player Login()
    {
        if (self == null)
        {
            int id = players.Max(p => p.userId) + 1;
            self = new Player { userId = id, nickName = "玩家" + id, pkRank = players.Count + 1, lastCollect = DateTime.Now };
            players.Add(self);
            Save();
        }
        return self;
    }

    // a name held by another player is refused
    public bool UpdateNickName(string name)
    {
        if (players.Any(p => p != self && p.nickName == name)) return false;
        self.nickName = name;
        Save();
        return true;
    }

    public int ScoreRank(Player p) { return 1 + players.Count(o => o.score > p.score); }

    public List<Player> TopScores(int n) { return players.OrderByDescending(p => p.score).Take(n).ToList(); }

    // keeps the best score; answers the rank
    public int SubmitScore(int score)
    {
        self.score = Math.Max(self.score, score);
        Save();
        return ScoreRank(self);
    }

    public DateTime RankPeriodEnd()
    {
        DateTime end = Date("rankPeriodStart");
        while (end <= DateTime.Now) end = end.AddDays(Int("rankPeriodDays"));
        return end;
    }

    public List<Player> TopCompetition(int n) { return players.OrderBy(p => p.pkRank).Take(n).ToList(); }

    // the nearest players above first, then those below; ignored ids left out
    public List<Player> Opponents(int n, ICollection<int> ignore)
    {
        return players.Where(p => p != self && !ignore.Contains(p.userId))
            .OrderBy(p => p.pkRank < self.pkRank ? self.pkRank - p.pkRank : 1000000 + p.pkRank).Take(n).ToList();
    }

    // a win over a player ranked above swaps the two places; answers the own place
    public int ReportChallenge(int enemyId, bool win, int score)
    {
        SubmitScore(score);
        Player enemy = players.FirstOrDefault(p => p.userId == enemyId);
        logs.Add("challenge " + enemyId + " " + (win ? "win" : "lose") + " " + score);
        if (win && enemy != null && enemy.pkRank < self.pkRank)
        {
            int r = enemy.pkRank;
            enemy.pkRank = self.pkRank;
            self.pkRank = r;
            Save();
        }
        return self.pkRank;
    }

    // {"getRewardTime": seconds left}; a claim when due grants the tier of the own place, one not due gets -1 (nothing granted)
    public string CollectReward(bool claim)
    {
        long left = (long)(self.lastCollect.AddDays(Int("rewardPeriodDays")) - DateTime.Now).TotalSeconds;
        if (left > 0 || !claim) return "{\"getRewardTime\":" + (claim ? -1 : Math.Max(left, 0)) + "}";
        self.lastCollect = DateTime.Now;
        Save();
        JsonData reply = new JsonData();
        reply["getRewardTime"] = (long)TimeSpan.FromDays(Int("rewardPeriodDays")).TotalSeconds;
        reply["id"] = -1;
        reply["num"] = "" + self.pkRank;
        reply["reward"] = new JsonData();
        reply["reward"].SetJsonType(JsonType.Array);
        foreach (JsonData tier in settings["rewards"])
        {
            string[] r = ((string)tier["num"]).Split('-');
            if (int.Parse(r[0]) <= self.pkRank && int.Parse(r[r.Length - 1]) >= self.pkRank)
            {
                reply["id"] = tier["id"];
                reply["reward"] = tier["reward"];
                break;
            }
        }
        return reply.ToJson();
    }

    // the reward clock of the device's account as if that many days had passed (for the host and tests)
    public void PassDays(int days)
    {
        self.lastCollect = self.lastCollect.AddDays(-days);
        Save();
    }

    public void SaveGameData(int roleId, int fightValue)
    {
        self.roleId = roleId;
        self.fightValue = fightValue;
        Save();
        Log("save role " + roleId + " fight " + fightValue);
    }

    public void Log(string entry)
    {
        logs.Add(entry);
        Debug.Log("AldeniaServer " + entry);
    }
}

// Stand-in for the Aldenia play-log sender: the server keeps each log.
public class AldeniaLogSender
{
    AldeniaServer server;

    public AldeniaLogSender(AldeniaServer server)
    {
        this.server = server;
    }

    public void sendPlayLog(bool result)
    {
        server.Log("play level " + ModelLevelManager.instance.CurLevelID + " " + (result ? "win" : "lose") + " " + GameDataManager.getVali(G_DataType.highScore));
    }
}
