/*
 * Fetches the score rank and reports run scores through the SDK's Request, which runs its first
 * function against the server and passes that function's result to the second. GetGameRank fills
 * rankUsersInfo, mUserInfo and overTime before it calls back, so readers should wait for the
 * callback. HandlePlayerScoreOnDie chooses competition or normal reporting from the game mode and
 * turns the returned rank into a message.
 */
using System.Collections.Generic;

// the score rank: the list, the player's own place and the period end, from the rank server
public class RankManager
{
    public static RankManager instance;
    public AldeniaUserInfo[] rankUsersInfo;
    public AldeniaUserInfo mUserInfo = new AldeniaUserInfo();
    public string overTime = "";

    public void GetGameRank(CallBack_Void callback)
    {
        AldeniaManager.instance.aldeniaSDK.Request(s =>
        {
            List<AldeniaServer.Player> top = s.TopScores(s.Int("rankSize"));
            AldeniaUserInfo[] rows = new AldeniaUserInfo[top.Count];
            for (int i = 0; i < rows.Length; i++) rows[i] = Info(s, top[i]);
            rankUsersInfo = rows;
            mUserInfo = Info(s, s.self);
            // The period end is formatted to the minute and becomes overTime in the second
            // function.
            return s.RankPeriodEnd().ToString("yyyy-MM-dd HH:mm");
        }, end =>
        {
            overTime = end;
            callback();
        });
    }

    static AldeniaUserInfo Info(AldeniaServer s, AldeniaServer.Player p)
    {
        // The score is stored as text.
        return new AldeniaUserInfo { userId = p.userId, rank = s.ScoreRank(p), score = "" + p.score, nickName = p.nickName };
    }

    // sends the run's score when the player dies; a competition run also reports the challenge against the score to beat
    public void HandlePlayerScoreOnDie(System.Action<string> callback)
    {
        int score = LTUIInterface.instance.GetPlayerRunScore();
        if (LTUIInterface.instance.gameModel == GameModel.活动)
        {
            int target = GameDataManager.getVali(G_DataType.SELF_BEFORE_FIGHT);
            // A score equal to the target is a loss. The shortfall message adds 1, so a score of
            // 90 against a target of 100 reads 11 points short.
            bool win = score > target;
            AldeniaManager.instance.aldeniaSDK.Request(s => s.ReportChallenge(GameDataManager.getVali(G_DataType.VSPK_ENEMY_ID), win, score), rank =>
            {
                // Clearing the competition cache makes the next rank view fetch fresh data.
                UIActivityManager.Instance.ClearData();
                callback(win ? "挑战成功！当前排名第" + rank + "名" : "挑战失败，还差" + (target - score + 1) + "分");
            });
        }
        else
        {
            AldeniaManager.instance.aldeniaSDK.Request(s => s.SubmitScore(score), rank => callback("本次得分" + score + "，排名第" + rank + "名"));
        }
    }
}
