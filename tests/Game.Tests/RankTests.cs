/*
 * Exercises the ranking, nickname, toy exchange and competition screens against the game's
 * AldeniaServer. The tests read labels, sprites and alerts, along with the server's logs and
 * player list. Find returns null when a path is missing, so tests can assert that a row is absent.
 * Competition data arrives only after a frame has run, so several assertions depend on whether
 * RunFrames has been called yet. Values written into Server.settings, such as activity dates and
 * isCM, change how the next panel or challenge behaves.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class RankTests
{
    /// <summary>
    /// The server object held by AldeniaManager; tests read its logs, players, self and settings
    /// and move its clock.
    /// </summary>
    static AldeniaServer Server { get { return AldeniaManager.instance.server; } }

    /// <summary>
    /// Returns null rather than throwing when the panel has no child at path.
    /// </summary>
    static GameObject Find(string panel, string path) { return TestGame.Panel(panel).transform.Find(path)?.gameObject; }

    /// <summary>
    /// Path prefix of list rows, which are named item0, reward_0 and so on beneath it.
    /// </summary>
    const string G = "DragPanel/grid/";

    static string L(string panel, string path) { return TestGame.Label(panel, path); }

    static string Sprite(string panel, string path) { return Find(panel, path).GetComponent<UISprite>().spriteName; }

    /// <summary>
    /// Opens the competition panel with EnterActivityFrom.选人界面, argument 100 and no callback, then
    /// runs one frame so the opponent list is loaded.
    /// </summary>
    static UICompetitionPanel OpenCompetition()
    {
        UICompetitionPanel.Show(EnterActivityFrom.选人界面, 100, null, false);
        Host.RunFrames(1);
        return UICompetitionPanel.instance;
    }

    /// <summary>
    /// Starts a challenge against the opponent row named slot, as its challenge button would.
    /// </summary>
    static void Challenge(string slot)
    {
        Find("CompetitionPanel", "items/" + slot).GetComponent<UIRankItemUI>().OnChanllenge();
    }

    [Fact]
    public void Rank_OffersNicknameFirst_KeptNextStart_ListsMedalsOwnRankPeriodEnd()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("RankPanel");
        Host.RunFrames(1);
        // Without a nickname the rank panel first asks for one and lists no rows.
        Assert.True(TestGame.IsOpen("UpdateNicknamePanel"));
        Assert.Null(Find("RankPanel", G + "item0"));
        UpdateNicknameUI nick = TestGame.Panel<UpdateNicknameUI>("UpdateNicknamePanel");
        nick.OnEditor();
        // The name is entered after OnEditor and saved by OnConfirm.
        nick.inputText.text = "小海";
        nick.OnConfirm();
        // After restart the nickname is remembered, so no prompt opens and the list appears after
        // 2 frames.
        TestGame.Restart();
        UIManager.instance.ShowPanel("RankPanel");
        Host.RunFrames(2);
        Assert.Null(TestGame.Panel("UpdateNicknamePanel"));
        // Row 0 carries medal sprite ph_1, while row 3 hides its icon and shows its place as text.
        Assert.Equal("ph_1", Sprite("RankPanel", G + "item0/icon"));
        Assert.False(Find("RankPanel", G + "item3/icon").activeSelf);
        Assert.Equal("4.", L("RankPanel", G + "item3/id"));
        Assert.Equal("奥特小新", L("RankPanel", G + "item0/userName"));
        // The player fills the ninth row, matching own rank 9 and score 0.
        Assert.Equal("小海", L("RankPanel", G + "item8/userName"));
        Assert.Equal("9", L("RankPanel", "rankLabel"));
        Assert.Equal("0", L("RankPanel", "scoreLabel"));
        // The period end is shown from the server's value, formatted to the minute.
        Assert.Equal(Server.RankPeriodEnd().ToString("yyyy-MM-dd HH:mm"), L("RankPanel", "timeLabel"));

        RankUI rank = TestGame.Panel<RankUI>("RankPanel");
        // GetReward only asks the server to open its daily-rank page, seen as the last log line.
        rank.GetReward();
        Assert.Equal("open dailyRank ", Server.logs.Last());
        rank.OnClose();
        Assert.False(TestGame.IsOpen("RankPanel"));
    }

    [Fact]
    public void Nickname_Empty_Taken_NewNameClosesAndReloads()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("RankPanel");
        Host.RunFrames(1);
        UpdateNicknameUI nick = TestGame.Panel<UpdateNicknameUI>("UpdateNicknamePanel");
        // Confirming an empty name alerts and keeps the prompt, and OnEditor leaves the input
        // empty.
        nick.OnConfirm();
        Assert.Equal("昵称不能为空", TestGame.Alert());
        nick.OnEditor();
        Assert.Equal("", nick.inputText.text);
        // A name already used by a listed player is refused: the prompt is still open after a
        // frame.
        nick.inputText.text = "奥特小新";
        nick.OnConfirm();
        Host.RunFrames(1);
        Assert.True(TestGame.IsOpen("UpdateNicknamePanel"));
        // A free name closes the prompt, and two frames later the list shows it in the player's
        // row.
        nick.inputText.text = "小海";
        nick.OnConfirm();
        Host.RunFrames(2);
        Assert.False(TestGame.IsOpen("UpdateNicknamePanel"));
        Assert.Equal("小海", L("RankPanel", G + "item8/userName"));
    }

    [Fact]
    public void ToyExchange_ShowsCards_LabelOrButtonByIsCM()
    {
        TestGame.Start();
        // Two of the second toy card and none of the first give count labels of 0 and 2.
        ItemManager.instance.AddItem(ItemID.ToyCard2, 2);
        UIManager.instance.ShowPanel("ToyExchangePanel");
        Assert.Equal("0张", L("ToyExchangePanel", "toyCard1Num"));
        Assert.Equal("2张", L("ToyExchangePanel", "toyCard2Num"));
        Assert.True(Find("ToyExchangePanel", "exchageButton").activeSelf);
        Assert.False(Find("ToyExchangePanel", "exchangeLabel").activeSelf);
        ToyExchangeUI toy = TestGame.Panel<ToyExchangeUI>("ToyExchangePanel");
        // The exchange button only logs an open-exchange request on the server.
        toy.OnExchange();
        Assert.Equal("open exchange ", Server.logs.Last());
        toy.OnClose();
        Assert.False(TestGame.IsOpen("ToyExchangePanel"));

        // With isCM set, the next opening shows the label in place of the button, so the setting
        // is read each time the panel is shown.
        Server.settings["isCM"] = true;
        UIManager.instance.ShowPanel("ToyExchangePanel");
        Assert.False(Find("ToyExchangePanel", "exchageButton").activeSelf);
        Assert.True(Find("ToyExchangePanel", "exchangeLabel").activeSelf);
    }

    [Fact]
    public void Competition_OwnRankOpponentsTimes_AboutRankRewards()
    {
        TestGame.Start();
        // Adding 150 fight value to the current role makes the own row's attack read 150.
        RolePropertyManager.instance.GetRoleProperty(GameDataManager.getCurrentRoleId()).AddFightValue(150);
        UICompetitionPanel.Show(EnterActivityFrom.选人界面, 100, null, false);
        // Before any frame the data is still loading, which the alert shows.
        Assert.Equal("正在加载数据！", TestGame.Alert());
        // When the reward panel opens before the own place has arrived, labMyRank shows the
        // not-ranked text.
        UICompetitionPanel.instance.ShowRewardUI();       // rewards before the own place has come: not ranked
        Assert.Equal("暂无", L("ActivityRewardPanel", "labMyRank"));
        Host.RunFrames(1);
        // After one frame, 3 of 3 challenges are left, own rank is 9, and row 1's opponent has
        // attack 260.
        Assert.Equal("3/3", L("CompetitionPanel", "labChanllengeTime"));
        Assert.Equal("9", L("CompetitionPanel", "items/self/labRank"));
        Assert.Equal("雷欧", L("CompetitionPanel", "items/item1/labNickName"));
        Assert.Equal("150", L("CompetitionPanel", "items/self/labAttack"));
        Assert.Equal("260", L("CompetitionPanel", "items/item1/labAttack"));

        UICompetitionPanel panel = UICompetitionPanel.instance;
        // About, rank and reward each open their own panel; closing the competition panel removes
        // CompetitionPanel.
        panel.ShowAbout();
        Assert.StartsWith("1.玩家每天可以挑战3次对手", L("CompetitionAbountPanel", "content"));
        panel.ShowRank();
        Assert.Equal("奥特小新", L("ActivityRankPanel", "grid/rank_0/labNickName"));
        panel.ShowRewardUI();
        Assert.True(TestGame.IsOpen("ActivityRewardPanel"));
        panel.OnClose();
        Assert.False(TestGame.IsOpen("CompetitionPanel"));
    }

    [Fact]
    public void Competition_Refresh_Spends10Diamonds_OrUnpaid()
    {
        TestGame.Start();
        UICompetitionPanel panel = OpenCompetition();
        // A refresh costs 10 diamonds: with none it alerts and keeps the same opponents.
        panel.OnRefresh();
        Host.RunFrames(1);
        Assert.Equal("支付失败", TestGame.Alert());
        Assert.Equal("雷欧", L("CompetitionPanel", "items/item1/labNickName"));
        // 15 diamonds pay for one refresh, leaving 5, and a new opponent fills row 1.
        ItemManager.instance.AddItem(ItemID.Diamond, 15);
        panel.OnRefresh();
        Host.RunFrames(1);
        Assert.Equal(5, TestGame.Count(ItemID.Diamond));
        Assert.Equal("小怪兽", L("CompetitionPanel", "items/item1/labNickName"));
    }

    [Fact]
    public void Challenge_Branches()
    {
        TestGame.Start();
        UICompetitionPanel.Show(EnterActivityFrom.选人界面, 100, null, false);
        // Challenging before the first frame finds no data and gives the network alert.
        Challenge("item1");
        Assert.Equal("网络异常，请检查你的网络", TestGame.Alert());
        Host.RunFrames(1);
        // A start date of tomorrow refuses the challenge as not yet open, and an end date of
        // yesterday refuses it as ended. The end date is then pushed far ahead so later challenges
        // pass the date checks.
        Server.settings["activityStart"] = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
        Challenge("item1");
        Assert.Equal("当前活动暂未开启，请耐心等待", TestGame.Alert());
        Server.settings["activityStart"] = "2015-12-30";
        Server.settings["activityEnd"] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        Challenge("item1");
        Assert.Equal("当前活动已结束，请等待下次开启", TestGame.Alert());
        Server.settings["activityEnd"] = "2030-12-31";

        // HasCompetitionTimes of 3 marks the day's challenges as used, so a challenge opens the
        // panel to buy another for 20 diamonds.
        UIActivityManager.Instance.HasCompetitionTimes = 3;
        Challenge("item1");
        Assert.True(TestGame.IsOpen("ActivityBuyChanllengeTimePanel"));
        Assert.Equal("20钻石", L("ActivityBuyChanllengeTimePanel", "labPrice"));
        var buy = TestGame.Panel<UIActivityBuyChanllengeTimePanel>("ActivityBuyChanllengeTimePanel");
        buy.OnBuy();
        Assert.Equal("支付失败", TestGame.Alert());
        ItemManager.instance.AddItem(ItemID.Diamond, 20);
        // With 20 diamonds the buy spends them all, raises the count to 4 and goes straight to the
        // VS panel, storing row 1's player 10008 as the enemy.
        buy.OnBuy();
        Assert.Equal(0, TestGame.Count(ItemID.Diamond));
        Assert.Equal(4, UIActivityManager.Instance.HasCompetitionTimes);
        Assert.True(TestGame.IsOpen("ActivityVSPanel"));
        Assert.Equal(10008, GameDataManager.getVali(G_DataType.VSPK_ENEMY_ID));
    }

    [Fact]
    public void VSPanel_ShowsBothSides_StartsRun_WinSwapsRanks()
    {
        TestGame.Start();
        OpenCompetition();
        Challenge("item2");
        // Row 2 holds the opponent ranked 7 with attack 330; the own side shows the player's
        // default name.
        Assert.Equal("玩家10009", L("ActivityVSPanel", "mSelfData/labName"));
        Assert.Equal("银河", L("ActivityVSPanel", "mOhterData/labName"));
        Assert.Equal("7", L("ActivityVSPanel", "mOhterData/labRank"));
        Assert.Equal("330", L("ActivityVSPanel", "mOhterData/labAttack"));
        // After 95 frames the VS panel is destroyed and the run has started.
        Host.RunFrames(95);
        Assert.Null(TestGame.Panel("ActivityVSPanel"));
        Assert.True(TestGame.IsOpen("GameRunPanel"));

        // With SELF_BEFORE_FIGHT set to -1, ResurrectPanel reports a win that moves the player to
        // 7. The server puts the beaten player 10007 at the player's old rank 9.
        GameDataManager.setVal(G_DataType.SELF_BEFORE_FIGHT, -1);
        UIManager.instance.ShowPanel("ResurrectPanel");
        Host.RunFrames(1);
        Assert.Equal("挑战成功！当前排名第7名", L("ResurrectPanel", "detailLabel"));
        Assert.Equal(9, Server.players.First(p => p.userId == 10007).pkRank);
    }

    [Fact]
    public void ActivityStartWithNoOpponentGoesToCompetition_RunClosesToMenu()
    {
        TestGame.Start();
        // The setup gives 5 challenge cards, upgrades item 100 and marks difficulty as chosen
        // before entering the activity.
        ItemManager.instance.AddItem(ItemID.CHALLENGE_CARD, 5);
        ItemManager.instance.UpgradeItem(100);
        LTUIInterface.instance.HasChooseDifficult = true;
        RolesUI.Show(100, 0);
        RolesUI.instance.EnterActivity();
        // Entering the activity asks for avatar, then nickname. After both confirmations and 2
        // frames the competition panel is shown, and it is closed again here.
        UIUpdateActivityAvatarPanel.instance.OnConfirm();
        TestGame.Panel<UIUpdateActivityNickNamePanel>("UpdateActivityNickNamePanel").OnConfirm();
        Host.RunFrames(2);
        UICompetitionPanel.instance.OnClose();
        // With no opponent chosen, StartGame reopens the competition panel instead of starting a
        // run.
        RolesUI.instance.StartGame();
        Assert.True(TestGame.IsOpen("CompetitionPanel"));
        Assert.Null(TestGame.Panel("ActivityVSPanel"));
        Challenge("item2");
        Host.RunFrames(95);
        // Two hits end the run; closing ResurrectPanel through SendMessage returns to the role
        // screen and closes the run panel.
        LTUIInterface.instance.mInf.Hurt();
        LTUIInterface.instance.mInf.Hurt();
        TestGame.Panel("ResurrectPanel").SendMessage("OnClose");
        Assert.True(TestGame.IsOpen(RolesUI.Name));
        Assert.False(TestGame.IsOpen("GameRunPanel"));
    }

    [Fact]
    public void Rewards_Tiers_Countdown_CollectOnce_Scroll()
    {
        TestGame.Start();
        OpenCompetition().ShowRewardUI();
        Host.RunFrames(1);
        const string P = "ActivityRewardPanel";
        // After one frame the tier rows and own reward nodes are filled: 30 of the first reward,
        // with node 2 hidden.
        Assert.Equal("第1名", L(P, G + "reward_0/labRank"));
        Assert.Equal("x30", L(P, "selfRewardNodes/n0/rlContent/labCount"));
        Assert.False(Find(P, "selfRewardNodes/n2/rlContent").activeSelf);
        // The countdown starts just under 3 days, so collecting now alerts.
        Assert.StartsWith("02天23时", L(P, "timeClock"));
        UIActivityRewardPanel panel = TestGame.Panel<UIActivityRewardPanel>(P);
        panel.OnCollection();
        Assert.Equal("暂时不可领取", TestGame.Alert());

        // Moving the server clock on 3 days and reopening the panel makes the reward collectable.
        Server.PassDays(3);
        panel.OnClose();
        UICompetitionPanel.instance.ShowRewardUI();
        Host.RunFrames(1);
        int diamonds = TestGame.Count(ItemID.Diamond), coins = TestGame.Count(ItemID.Coin);
        panel.OnCollection();
        Host.RunFrames(1);
        Assert.False(UIActivityRewardManager.Instance.CanCollection);   // the reply's time restarts the countdown
        // The second call, after another frame, is what adds the 30 diamonds and 5000 coins.
        panel.OnCollection();
        Host.RunFrames(1);
        Assert.Equal(diamonds + 30, TestGame.Count(ItemID.Diamond));
        Assert.Equal(coins + 5000, TestGame.Count(ItemID.Coin));
        // Once collected, the reward is refused again even after more than a second of real time.
        System.Threading.Thread.Sleep(1100);
        Host.RunFrames(2);
        panel.OnCollection();
        Assert.Equal("暂时不可领取", TestGame.Alert());

        // One step down moves from 400 to 200, so a step is 200; three steps up reaching only 400
        // shows the upward scroll is bounded. Positions are compared to one decimal place.
        panel.ScrollUp();
        panel.ScrollUp();
        panel.ScrollUp();
        Host.RunFrames(60);
        Assert.Equal(400f, panel.DragPanel.localPosition.y, 1);
        panel.ScorllDown();
        Host.RunFrames(60);
        Assert.Equal(200f, panel.DragPanel.localPosition.y, 1);
    }

    [Fact]
    public void ActivityAvatarAndNickname_ChooseConfirm_Callback()
    {
        TestGame.Start();
        bool? result = null;
        UIUpdateActivityAvatarPanel.Show(r => result = r, 0);
        // Clicking logo a2 marks it chosen; confirming carries avatar_2 into the nickname panel,
        // which starts with the default player name.
        TestGame.Click("UpdateActivityAvatarPanel", "spLogos/a2");
        Assert.True(Find("UpdateActivityAvatarPanel", "spLogos/a2/choice").activeSelf);
        UIUpdateActivityAvatarPanel.instance.OnConfirm();
        Assert.Equal("avatar_2", Sprite("UpdateActivityNickNamePanel", "spAvatar"));
        var nick = TestGame.Panel<UIUpdateActivityNickNamePanel>("UpdateActivityNickNamePanel");
        Assert.Equal("玩家10009", nick.labNickname.text);
        // An empty nickname is refused with an alert, and a valid one completes both steps.
        nick.labNickname.text = "";
        nick.OnConfirm();
        Assert.Equal("请输入正确的昵称", TestGame.Alert());
        nick.labNickname.text = "海之子";
        nick.OnConfirm();
        // After a frame the callback gets true and the avatar panel is gone. The chosen avatar and
        // name are stored in UIActivityManager and on the server.
        Host.RunFrames(1);
        Assert.True(result);
        Assert.Equal("信息修改成功", TestGame.Alert());
        Assert.Null(TestGame.Panel("UpdateActivityAvatarPanel"));
        Assert.Equal(2, UIActivityManager.Instance.Avatarid);
        Assert.Equal("海之子", Server.self.nickName);
    }

    [Fact]
    public void RewardTiers_Parse_FirstWins_Empty()
    {
        TestGame.Start();
        // Parse reads num as a from-to range, or as a single rank used for both ends. In each
        // reward entry the part before the underscore is the item id. An entry with item id 0 is
        // left out, so 1_5, 2_100 and 0_3 give items 1 and 2.
        ActivityRewardItem range = UIActivityRewardManager.Parse(JsonMapper.ToObject("{\"id\":7,\"num\":\"1-10\",\"reward\":[\"1_5\",\"2_100\",\"0_3\"]}"));
        Assert.Equal(1, range.fromRank);
        Assert.Equal(10, range.toRank);
        Assert.Equal(new[] { 1, 2 }, range.getRewardItems().Select(i => i.itemId));
        ActivityRewardItem single = UIActivityRewardManager.Parse(JsonMapper.ToObject("{\"id\":8,\"num\":\"5\",\"reward\":[]}"));
        Assert.Equal(5, single.fromRank);
        Assert.Equal(5, single.toRank);
        Assert.Empty(single.getRewardItems());

        UIActivityRewardManager rewards = UIActivityRewardManager.Instance;
        // Two tiers overlap at rank 5: 1-10 with id 1 and 5 with id 2. Rank 5 gets id 1, so the
        // first matching tier wins.
        rewards.OnGotServerRewardData(JsonMapper.ToObject("[{\"id\":1,\"num\":\"1-10\",\"reward\":[\"2_9\"]},{\"id\":2,\"num\":\"5\",\"reward\":[\"1_1\"]}]"));
        Assert.Equal(1, rewards.GetPrefectReward(5).id);
        // A rank matched by no tier gets the shared EMPTY_REWARD instance, which has no items.
        Assert.Same(rewards.EMPTY_REWARD, rewards.GetPrefectReward(11));
        Assert.Empty(rewards.EMPTY_REWARD.getRewardItems());
    }
}
