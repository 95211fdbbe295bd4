/*
 * Covers level progress, stories, the level list and show panel, runs from start to settlement,
 * push offers, VIP refresh and config rewriting. Progress is checked through
 * ModelLevelCompleteManager and also in its saved form, complete_message: records separated by '#'
 * with fields separated by '_'. Many tests therefore seed that string and call Restart so it is
 * reloaded. Helpers open the show panel to reach its push offer, start a run from the level list
 * with stories marked as seen, and end a run by losing every heart. Time passes only through
 * Host.RunFrames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static ModelLevelCompleteManager Progress { get { return ModelLevelCompleteManager.instance; } }
    static ModelLevelInterface Level { get { return ModelLevelManager.instance.levelInterface; } }
    /// <summary>
    /// The raw saved progress string, or empty if none has been written.
    /// </summary>
    static string Saved { get { return PlayerUtils.GetString("complete_message", ""); } }

    /// <summary>
    /// Saving 10 under both story keys lets the flows below reach the level panels without a story
    /// opening first.
    /// </summary>
    static void NoStories()
    {
        PlayerUtils.Save("LastStoryFrontLevel", 10);
        PlayerUtils.Save("LastStoryBeginLevel", 10);
    }

    // Opens the level show panel of a level and gives its push offer.
    static UI_CommonPushPanel Push(int level)
    {
        // The show panel reads the current level when it is shown. One frame lets it build the
        // push offer under pushPos.
        ModelLevelManager.instance.CurLevelID = level;
        UI_ModelLevelShowPanel.Show();
        Host.RunFrames(1);
        return TestGame.Panel("ModelLevelShowPanel").GetComponentsInChildren<UI_CommonPushPanel>()[0];
    }

    static string PushLabel(string path)
    {
        // The push offer is instantiated under pushPos, so its labels sit beneath the (Clone)
        // name.
        return TestGame.Label("ModelLevelShowPanel", "pushPos/CommonPushPanel(Clone)/" + path);
    }

    [Fact]
    public void ProgressKeepsBestOpensNextOnceAndLasts()
    {
        TestGame.Start();
        // A fresh save opens only level 1. Results of 1200 at 3 stars and then 1000 at 2 stars
        // keep the better 3 stars, open level 2 once and grant one challenge card.
        Assert.Equal(1, Progress.NextChallengeLevel());
        Progress.UpdateMessage(1200, 3, false, true);
        Progress.UpdateMessage(1000, 2, false, true);
        Assert.Equal(3, Progress.GetStarNum(1));
        Assert.Equal(2, Progress.NextChallengeLevel());
        Assert.Equal(1, TestGame.Count(ItemID.CHALLENGE_CARD));
        TestGame.Restart();
        Assert.Equal(2, Progress.NextChallengeLevel());
        Assert.Equal(3, Progress.GetAllStarNumber());
        // In the saved form, level 1 holds 3 stars and 1200. Level 2 has no result yet, and its
        // last field is 1 where level 3's is 0.
        Assert.StartsWith("1_3_1200_1#2_0_0_1#3_0_0_0", Saved);
    }

    [Fact]
    public void TimedLevelKeepsLowestScore()
    {
        TestGame.Start();
        // A timed level keeps the lower score: 90 stays when 120 arrives, and 60 then replaces it.
        Progress.UpdateMessage(90, 1, true, false);
        Progress.UpdateMessage(120, 1, true, false);
        Assert.StartsWith("1_1_90_", Saved);
        Progress.UpdateMessage(60, 1, true, false);
        Assert.StartsWith("1_1_60_", Saved);
    }

    [Fact]
    public void ChallengeCardsOpenLevels()
    {
        TestGame.Start();
        // Three challenge cards move the next level from 1 to 3 without any record.
        ItemManager.instance.AddItem(ItemID.CHALLENGE_CARD, 3);
        Assert.Equal(3, Progress.NextChallengeLevel());
    }

    [Fact]
    public void ShortSavedRecordIsPadded()
    {
        TestGame.Start();
        // A saved string of only two records is read back after Restart. The next write pads it to
        // ten records numbered 1 to 10.
        PlayerUtils.Save("complete_message", "1_3_1200_1#2_1_800_1");
        TestGame.Restart();
        Assert.Equal(2, Progress.NextChallengeLevel());
        Progress.UpdateMessageStar(3);
        Assert.Equal(Enumerable.Range(1, 10), Saved.Split('#').Select(r => int.Parse(r.Split('_')[0])));
    }

    [Fact]
    public void StoryPlaysOnceOnListAndAtLevelStart()
    {
        TestGame.Start();
        // The first Show of the level list plays its story, and three OnNext calls step through
        // the lines and close it. A second Show plays nothing.
        ModelLevel_Gamelevel.Show(false);
        Assert.Equal("泰罗·奥特曼", TestGame.Label("StoryPanel", "box/nameLabel"));
        Assert.Equal("怪兽出现在海上了！", TestGame.Label("StoryPanel", "box/contentLabel"));
        StoryPanel.instance.OnNext();
        Assert.Equal("快去阻止它们！", TestGame.Label("StoryPanel", "box/contentLabel"));
        StoryPanel.instance.OnNext();
        StoryPanel.instance.OnNext();
        Assert.False(TestGame.IsOpen("StoryPanel"));
        ModelLevel_Gamelevel.Show(false);
        Assert.False(TestGame.IsOpen("StoryPanel"));

        // Clicking level 1 plays its start story in place of the show panel, which opens once both
        // lines have been passed.
        ModelLevel_Gamelevel.instance.OnLevelClick(1);
        Assert.True(TestGame.IsOpen("StoryPanel"));
        Assert.False(TestGame.IsOpen("ModelLevelShowPanel"));
        StoryPanel.instance.OnNext();
        StoryPanel.instance.OnNext();
        Assert.True(TestGame.IsOpen("ModelLevelShowPanel"));
    }

    [Theory]
    [InlineData("a_b", "i,j", "n,m", "1_2", "1_2", true)]
    [InlineData("a_b", "i", "n,m", "1_2", "1_2", false)]
    [InlineData("a_b", "i,j", "n,m", "1", "1_2", false)]
    [InlineData("a_b", "i,j", "n,m", "1_2", "1", false)]
    [InlineData("a_b", "i,j", "n", "1_2", "1_2", false)]
    public void StoryRowCountsMustMatch(string content, string icons, string names, string offsets, string sounds, bool ok)
    {
        StoryConfig sc = new StoryConfig { levelID = 1, storyPosition = 2, storyContent = content, storyIcon = icons, RoleName = names, offset = offsets, sounds = sounds };
        // contentArry is built only when content, icons, names, offsets and sounds split into the
        // same number of entries, two each in the first row. Any row with one fewer entry leaves
        // it null.
        Assert.Equal(ok, new StoryClass(sc).contentArry != null);
    }

    [Fact]
    public void RoleScreenInLevelModeOpensTheLevelList()
    {
        TestGame.Start();
        NoStories();
        RolesUI.Show(-1, 0);
        LTUIInterface.instance.HasChooseDifficult = true;
        // OnStartGameClick receives an object named buttonMode2 and, with HasChooseDifficult set,
        // opens the level list.
        RolesUI.instance.OnStartGameClick(new GameObject("buttonMode2"));
        Assert.True(TestGame.IsOpen(ModelLevel_Gamelevel.Name));
        Assert.Equal("2.海岸巡逻", TestGame.Label(ModelLevel_Gamelevel.Name, "grid/level2/name"));
        // Level 2 is locked on a fresh save, so clicking it only raises an alert, while level 1
        // starts a run and titles the show panel.
        Assert.True(TestGame.Panel(ModelLevel_Gamelevel.Name).transform.Find("grid/level2/lock").gameObject.activeSelf);
        ModelLevel_Gamelevel.instance.OnLevelClick(2);
        Assert.Equal("关卡未开启", TestGame.Alert());
        ModelLevel_Gamelevel.instance.OnLevelClick(1);
        Assert.True(TestGame.IsOpen("GameRunPanel"));
        Assert.Equal("第1关 新手训练", TestGame.Label("ModelLevelShowPanel", "levelLabel"));
    }

    // Starts a run of the level from the level list with role 100 at level 2.
    static GameRunState StartLevel(int level)
    {
        NoStories();
        ItemManager.instance.UpgradeItem(100);
        ModelLevel_Gamelevel.Show(false);
        ModelLevel_Gamelevel.instance.OnLevelClick(level);
        // OnStart launches the run, and the helper returns its state for scoring and ending.
        UI_ModelLevelShowPanel.instance.OnStart();
        return LTUIInterface.instance.mInf;
    }

    // Loses every heart, then closes the revive panel.
    static void Die()
    {
        // Five hurts empty the hearts. The 150 frames let the revive panel appear before OnClose
        // declines the revive.
        for (int i = 0; i < 5; i++) LTUIInterface.instance.mInf.Hurt();
        Host.RunFrames(150);
        ResurrectUI.instance.gameObject.SendMessage("OnClose");
    }

    [Fact]
    public void LostRunSettlesAndWonRunRewards()
    {
        TestGame.Start();
        GameRunState run = StartLevel(1);
        // In level 1, dying with 1200 still settles as a success, paying 200 coins and opening
        // level 2. The 30 collected coins arrive when the lottery closes, making 230, together
        // with one DIANLIANGLI from electric pickup 7.
        run.AddScore(1200);
        run.CollectCoin(30);
        run.PickUpElectric(7);
        Die();
        Assert.Equal("第1关 挑战成功", TestGame.Label("ModelLevelResultPanel", "levelLabel"));
        Assert.Equal(200, TestGame.Count(ItemID.Coin));
        Assert.Equal(2, Progress.NextChallengeLevel());
        ItemManager.instance.AddItem(ItemID.CHALLENGE_CARD, 5);
        UI_ModelLevelResultPanel.instance.OnBack();
        Assert.Equal("1", TestGame.Label(ElectricityLotteryUI.Name, "counts/count0"));
        TestGame.Panel<ElectricityLotteryUI>(ElectricityLotteryUI.Name).OnClose();
        Assert.Equal(230, TestGame.Count(ItemID.Coin));
        Assert.Equal(1, TestGame.Count(ItemID.DIANLIANGLI));
        Assert.Equal(1, ElectricManager.instance.GetTodayGetCount(7));
        Assert.True(TestGame.IsOpen(RolesUI.Name));
        Assert.False(TestGame.IsOpen("GameRunPanel"));
        // BackModelLevelListAndShow reopens the list focused on level 1.
        Level.BackModelLevelListAndShow();
        Assert.True(TestGame.IsOpen(ModelLevel_Gamelevel.Name));
        Assert.Equal("第1关", TestGame.Label(ModelLevel_Gamelevel.Name, "focusLabel"));
    }

    [Fact]
    public void DeathInTimedLevelSettlesNoStarsAndKeepsBestTime()
    {
        TestGame.Start();
        // Level 3 is seeded with 1 star and a best of 100. Dying with 50 fails it and leaves that
        // record unchanged.
        PlayerUtils.Save("complete_message", "1_3_1200_1#2_3_1200_1#3_1_100_1");
        TestGame.Restart();
        StartLevel(3).AddScore(50);
        Die();
        Assert.Equal("第3关 挑战失败", TestGame.Label("ModelLevelResultPanel", "levelLabel"));
        Assert.StartsWith("1_3_1200_1#2_3_1200_1#3_1_100_1", Saved);
    }

    // Reaches the level's end after the given frames of running and returns the result's level label.
    static string ReachEnd(GameRunState run, int frames)
    {
        Host.RunFrames(frames);
        run.ReachEnd();
        return TestGame.Label("ModelLevelResultPanel", "levelLabel");
    }

    [Fact]
    public void ReachingTheEndSettlesTimedLevelOnSecondsRun()
    {
        TestGame.Start();
        PlayerUtils.Save("complete_message", "1_3_1200_1#2_3_1200_1#3_0_0_1");
        TestGame.Restart();
        GameRunState run = StartLevel(3);
        // The 900 paused frames must not count. The 1805 running frames read 60 on the game panel
        // with three stars, which puts 30 frames to a second.
        Host.RunFrames(900);
        LTUIInterface.instance.PauseGame();
        Host.RunFrames(900);
        LTUIInterface.instance.ResumeGame();
        Host.RunFrames(905);
        Assert.Equal("60", TestGame.Label(UI_ModelLevelGamePanel.Name, "pointLabel"));
        Assert.Equal("star3", TestGame.Panel(UI_ModelLevelGamePanel.Name).transform.Find("starSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("第3关 挑战成功", ReachEnd(run, 0));
        Assert.Equal("60秒", TestGame.Label("ModelLevelResultPanel", "scoreLabel"));
        // Finishing at 60 opens level 4. A run of about 100 seconds still succeeds, with one star,
        // yet keeps the saved 60. A run of about 130 seconds fails.
        Assert.Equal(4, Progress.NextChallengeLevel());
        UI_ModelLevelResultPanel.instance.OnBack();
        Assert.Equal("第3关 挑战成功", ReachEnd(StartLevel(3), 3005));
        Assert.StartsWith("1_3_1200_1#2_3_1200_1#3_3_60_1#4_0_0_1", Saved);
        Assert.Equal("star1", TestGame.Panel("ModelLevelResultPanel").transform.Find("starSprite").GetComponent<UISprite>().spriteName);
        UI_ModelLevelResultPanel.instance.OnBack();
        Assert.Equal("第3关 挑战失败", ReachEnd(StartLevel(3), 3905));
    }

    [Fact]
    public void ReachingTheEndSettlesOtherLevelsOnScoreAndEndsNoOtherRun()
    {
        TestGame.Start();
        // ReachEnd outside a level run leaves the plain game running. In level 1, reaching the end
        // with 1200 succeeds, shows the score and raises no revive panel.
        LTUIInterface.instance.GotoGameScene();
        LTUIInterface.instance.mInf.ReachEnd();
        Assert.True(LTUIInterface.instance.IsGameRunState());
        LTUIInterface.instance.GotoMenuScene(null);
        GameRunState run = StartLevel(1);
        run.AddScore(1200);
        Assert.Equal("第1关 挑战成功", ReachEnd(run, 30));
        Assert.Equal("1200分", TestGame.Label("ModelLevelResultPanel", "scoreLabel"));
        Assert.False(TestGame.IsOpen("ResurrectPanel"));
    }

    [Fact]
    public void LevelInterfaceMethods()
    {
        TestGame.Start();
        // On a fresh save ShowElectricUI only raises a tip. BuyPermanentPhysical reports false and
        // grants nothing, PurchaseCoin opens the store, and ChallengeZeroStar keeps the 40
        // collected coins and tips a failure.
        Level.ShowElectricUI();
        Assert.Equal("组装奥特蛋在通过第五关后开启", TestGame.Label("UITipPanel", "contentLabel"));
        bool? paid = null;
        Level.BuyPermanentPhysical(ItemID.Coin_S, 100, ok => paid = ok);
        Assert.False(paid);
        Assert.Equal(0, TestGame.Count(ItemID.Coin));
        Level.PurchaseCoin();
        Assert.True(TestGame.IsOpen("StorePanel"));
        LTUIInterface.instance.GoToLevelModelScene();
        LTUIInterface.instance.mInf.CollectCoin(40);
        Level.ChallengeZeroStar();
        Assert.Equal(40, TestGame.Count(ItemID.Coin));
        Assert.Equal("挑战失败", TestGame.Label("UITipPanel", "contentLabel"));
    }

    [Theory]
    [InlineData(1, "购买")]
    [InlineData(2, "升级")]
    [InlineData(3, "购买")]
    [InlineData(4, "升级")]
    [InlineData(5, "升级")]
    [InlineData(6, "购买")]
    [InlineData(7, "升级")]
    [InlineData(8, "升级属性")]
    public void PushOfferForEachType(int level, string button)
    {
        TestGame.Start();
        // Levels 1 to 8 each offer one push type, recognised by the buy button's label.
        Push(level);
        Assert.Equal(button, PushLabel("buyButton/btnLabel"));
    }

    [Fact]
    public void PushBuyGoesItsWay()
    {
        TestGame.Start();
        // The degree offer on level 6 costs 1000 of 2500 coins, marks the level bought and alerts.
        // Shown again, its button hides and a click spends nothing.
        ItemManager.instance.AddItem(ItemID.Coin, 2500);
        Push(6).OnPushBuyClick();
        Assert.Equal(1500, TestGame.Count(ItemID.Coin));
        Assert.True(ModelLevelManager.instance.IsDegreeBought(6));
        Assert.Equal("关卡难度已降低", TestGame.Alert());
        UI_CommonPushPanel again = Push(6);
        Assert.False(again.buyButton.activeSelf);
        again.OnPushBuyClick();
        Assert.Equal(1500, TestGame.Count(ItemID.Coin));
        ItemManager.instance.AddItem(ItemID.Diamond, 200);
        // The evolve offer on level 5 hides both its button and its quality once bought. Buying on
        // level 9 marks no degree, level 1 reports a failed payment without granting item 101, and
        // level 2 alerts once role 100 is at max.
        UI_CommonPushPanel evolve = Push(5);
        evolve.OnPushBuyClick();
        Assert.False(evolve.buyButton.activeSelf || evolve.weaponQuality.activeSelf);
        Push(9).OnPushBuyClick();
        Assert.False(ModelLevelManager.instance.IsDegreeBought(9));
        Push(1).OnPushBuyClick();
        Assert.Equal("支付失败", TestGame.Alert());
        Assert.Equal(0, ItemManager.instance.GetItem(101).Count);
        ItemManager.instance.UpgradeItem(100, 5);
        Push(2).OnPushBuyClick();
        Assert.Equal("已满级", TestGame.Alert());
        ItemManager.instance.UpgradeItem(1200, 5);     // equipment at max level: no upgrade offered
        Assert.False(Push(4).buyButton.activeSelf);
    }

    [Fact]
    public void PropertyUpgradeTextFormats()
    {
        TestGame.Start();
        UI_CommonPushPanel push = Push(8);
        // The event's id selects the property reported: id 1 alerts 1.5% attack, and after the
        // offer is switched to property 2, id 2 alerts 5% coins.
        GameEventDispatcher.dispatcherEvent(UI_RolePropertyUpgradeEvent.EVENT_TYPE, new UI_RolePropertyUpgradeEvent(1));
        Assert.Equal("攻击增加了1.5%", TestGame.Alert());
        push.pushMessage = new PushMessage { pushType = PushType.roleProperty, itemIdOrDegree = 2 };
        push.ShowPushItemUI();
        GameEventDispatcher.dispatcherEvent(UI_RolePropertyUpgradeEvent.EVENT_TYPE, new UI_RolePropertyUpgradeEvent(2));
        Assert.Equal("金币增加了5%", TestGame.Alert());

        UI_CommonPushPanel degree = Push(6);            // a degree offer whose degree is a property id ignores the upgrade
        degree.pushMessage = new PushMessage { pushType = PushType.levelDgeree, itemIdOrDegree = 3, priceId = 8201 };
        degree.ShowPushItemUI();
        // Nothing is asserted from here on; the event and the null offer only have to be handled
        // without throwing.
        GameEventDispatcher.dispatcherEvent(UI_RolePropertyUpgradeEvent.EVENT_TYPE, new UI_RolePropertyUpgradeEvent(3));
        degree.pushMessage = null;                      // no offer: the shown one goes, nothing new
        degree.ShowPushItemUI();
    }

    [Fact]
    public void VipLevelUpRefreshesShowAndResultPanels()
    {
        TestGame.Start();
        ItemManager.instance.AddItem(ItemID.Diamond, 100);
        // Buying the level 7 offer with 100 diamonds reaches VIP1, and the next card offers VIP2.
        // A second click leaves the level at 1.
        Push(7).OnPushBuyClick();
        Assert.Equal(1, VipManager.instance.getVipLevel());
        Assert.Equal("VIP1 通关奖励+100", TestGame.Label("ModelLevelShowPanel", "vipLabel"));
        Assert.Equal("VIP2", PushLabel("cardPos/PushCard(Clone)/nameLabel"));
        Push(7).OnPushBuyClick();
        Assert.Equal(1, VipManager.instance.getVipLevel());

        ModelLevelManager.instance.CurLevelID = 1;
        UIManager.instance.ShowPanel(UI_ModelLevelResultPanel.Name);
        // At VIP1, gameOverAndGetReward(1600) pays 220 coins. levelUp then adds 20 more and
        // relabels the result panel's VIP reward x40.
        UI_ModelLevelResultPanel.instance.message = ModelLevelManager.instance.gameOverAndGetReward(1600);
        UI_ModelLevelResultPanel.instance.Flush();
        Assert.Equal(220, TestGame.Count(ItemID.Coin));
        VipManager.instance.levelUp();
        Assert.Equal(240, TestGame.Count(ItemID.Coin));
        Assert.Equal("VIP奖励x40", TestGame.Label("ModelLevelResultPanel", "vipLabel"));
    }

    [Fact]
    public void XmlCreaterRewritesConfigs()
    {
        TestGame.Start();
        // Both config files are read first and written back in finally, so the rewrites do not
        // outlast the test.
        string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "config");
        string story = File.ReadAllText(Path.Combine(dir, "StoryConfig.json"));
        string online = File.ReadAllText(Path.Combine(dir, "Online_Reward_Config.json"));
        try
        {
            XmlCreater.instance.CreateStoryConfig();
            // CreateStoryConfig must take effect in StoryManager without a restart, and every
            // rewritten online reward row must carry priceID 3.
            Assert.Equal("泰罗·奥特曼", StoryManager.instance.GetStory(2, 2).contentArry[0].RoleName);
            XmlCreater.instance.CreateOnlineRewardConfig();
            var rows = new System.Collections.Generic.List<OnlineRewardData>();
            FileUtil.loadConfig("Online_Reward_Config", ref rows, null);
            Assert.True(rows.Count > 0 && rows.All(r => r.priceID == 3));
        }
        finally
        {
            File.WriteAllText(Path.Combine(dir, "StoryConfig.json"), story);
            File.WriteAllText(Path.Combine(dir, "Online_Reward_Config.json"), online);
        }
    }
}
