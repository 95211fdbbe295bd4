using System;
using LitJson;

// the game's side of the account/rank SDK: asks the server and hands the answer back on the next frame
public class AldeniaSDK
{
    AldeniaServer server;
    bool collecting;

    public AldeniaSDK(AldeniaServer server)
    {
        this.server = server;
        server.Login();
        GameEventDispatcher.addListener(OnRewardCollectionTimeChanged.EVENT_TYPE, OnCollectStateChanged);
    }

    public void Request<T>(Func<AldeniaServer, T> ask, Action<T> reply)
    {
        T answer = ask(server);
        AldeniaManager.instance.Reply(() => reply(answer));
    }

    public bool IsCM() { return (bool)server.settings["isCM"]; }

    public bool IsCX() { return (bool)server.settings["isCX"]; }

    // the old rank web pages (daily rank rewards, toy exchange)
    public void openOldRank(string userId, string page)
    {
        server.Log("open " + page + " " + userId);
    }

    public string getNickName() { return server.self.nickName; }

    public void UpdateNickName(string nickName, string avatar, CallBack_Void_B callback)
    {
        Request(s => s.UpdateNickName(nickName), ok => callback(ok));
    }

    // the reward panel clears the ready state just before the player's own collect request; other calls only read the time
    void OnCollectStateChanged(object sender, GameEvent evt)
    {
        collecting = !((OnRewardCollectionTimeChanged)evt).canCollection && UIActivityRewardManager.Instance.CanCollection;
    }

    public void CollectionCompetitionReward(Action<string> callback)
    {
        bool claim = collecting;
        collecting = false;
        Request(s => s.CollectReward(claim), callback);
    }

    public string GetParam(string key)
    {
        JsonData p = server.settings["params"];
        return isJsonHasKey(p, key) ? (string)p[key] : null;
    }

    public static bool isJsonHasKey(JsonData data, string key)
    {
        return data != null && data.IsObject && data.ContainsKey(key);
    }
}
