/*
 * Drives whole runs through the game's own singletons and checks the HUD, power-ups, guides,
 * tutorial, revive, pause and a few small components against the results. Each test starts a fresh
 * game through Run or TestGame.Start, then acts the way a player would: it sends button messages
 * to named panels, sets fake input, or calls HUD methods directly. After each action it advances
 * frames with Host.RunFrames so time-based effects can play out. The asserts then read panel
 * state, item counts, labels and Time.timeScale.
 */
using UnityEngine;
using Xunit;

// The run: HUD, power-ups, guide and tutorial, revive, pause.
public class RunTests
{
    /// <summary>
    /// Shortcut to the run state that every test reads. It resolves freshly on each access, so it
    /// follows whatever the current LTUIInterface holds.
    /// </summary>
    static GameRunState Inf => LTUIInterface.instance.mInf;

    /// <summary>
    /// Resets the game, grants the given number of magnets before the scene loads, and runs two
    /// frames so the HUD exists before its instance is returned.
    /// </summary>
    static GameRunUI Run(int magnets = 0)
    {
        TestGame.Start();
        ItemManager.instance.AddItem(ItemID.Magnet, magnets);
        LTUIInterface.instance.GotoGameScene();
        Host.RunFrames(2);
        return GameRunUI.instance;
    }

    /// <summary>
    /// Sends the method name as a message to the named panel and runs one frame so its effects are
    /// visible to the next assert.
    /// </summary>
    static void Tap(string panel, string method) { TestGame.Panel(panel).SendMessage(method); Host.RunFrames(1); }

    [Fact]
    public void HudShowsRunAndMagnetCooldownRunsDown()
    {
        // A fresh run shows only the first heart, and the test relies on that single life
        // elsewhere.
        GameRunUI hud = Run(2);
        Assert.True(TestGame.IsOpen("GameRunPanel"));
        Assert.True(hud.Hearts.Find("heart1").gameObject.activeSelf);
        Assert.False(hud.Hearts.Find("heart2").gameObject.activeSelf);
        Assert.Equal("2", hud.magnetNum.text);
        Inf.CollectCoin(5);
        Assert.Equal("5", hud.currentCoin.text);
        Tap("GameRunPanel", "UseMagnet");
        Assert.Equal(1, TestGame.Count(ItemID.Magnet));
        Assert.Equal("1", hud.magnetNum.text);
        // The cooldown is measured in frames: after 150 frames the fill is expected near half, and
        // after 310 frames in total it is expected to be empty.
        Host.RunFrames(150);
        Assert.InRange(hud.MagnetCDIcon.fillAmount, 0.45f, 0.55f);
        // A tap during the cooldown must not consume a magnet, so the count stays at 1.
        Tap("GameRunPanel", "UseMagnet");
        Assert.Equal(1, TestGame.Count(ItemID.Magnet));
        Host.RunFrames(160);
        Assert.True(hud.MagnetCDIcon.fillAmount <= 0);
    }

    [Fact]
    public void PropBuyBranches()
    {
        GameRunUI hud = Run();
        // With no magnets and no coins, the tap opens the purchase notice and halts the run;
        // cancelling resumes it.
        Tap("GameRunPanel", "UseMagnet");
        Assert.False(Inf.IsGameRunState());
        Assert.True(TestGame.IsOpen("NoticePanel"));
        Tap("NoticePanel", "OnCancel");
        Assert.True(Inf.IsGameRunState());

        // Exactly 500 coins are expected to be spent, leaving 0, to end with 3 magnets and the
        // magnet cooldown already running.
        ItemManager.instance.AddItem(ItemID.Coin, 500);
        Tap("GameRunPanel", "UseMagnet");
        Tap("NoticePanel", "OnOK");
        Assert.Equal(0, TestGame.Count(ItemID.Coin));
        Assert.Equal(3, TestGame.Count(ItemID.Magnet));
        Assert.True(Inf.IsGameRunState());
        Assert.True(PropManger.items[0].isCDing);

        // With the coins now at 0, accepting the shield offer buys nothing, yet the run still
        // resumes.
        Tap("GameRunPanel", "UseShield");
        Tap("NoticePanel", "OnOK");
        Assert.Equal(0, TestGame.Count(ItemID.Sheild));
        Assert.True(Inf.IsGameRunState());
        ItemManager.instance.AddItem(ItemID.Sheild, 1);
        Tap("GameRunPanel", "UseShield");
        Inf.Hurt();                              // the hit breaks the shield: its cooldown ends, the magnet's goes on
        Assert.Equal(1, Inf.life);
        Assert.Equal(0f, PropManger.items[1].timeRemain);
        Assert.True(PropManger.items[0].timeRemain > 0);
    }

    [Fact]
    public void MissileBombShieldAndSkill()
    {
        GameRunUI hud = Run();
        // The asserts below treat item 1300 as the stock taken by UseMissileClick at press time,
        // before the release.
        ItemManager.instance.AddItem(1300, 1);
        ItemManager.instance.AddItem(1301, 1);
        ItemManager.instance.AddItem(ItemID.Sheild, 1);
        hud.UseMissileClick();
        Assert.True(hud.missileArea.activeSelf);
        Assert.Equal(0, ItemManager.instance.GetItem(1300).Count);
        Input.mousePosition = new Vector3(100, 200, 0);
        hud.UseMissileRelease();
        Assert.False(hud.missileArea.activeSelf);
        Assert.Equal(1, Inf.missiles);
        hud.UseSuperBomp();
        Assert.Equal(1, Inf.bombs);
        hud.UseSuperShield();
        Assert.True(Inf.IsShieldOn());
        Inf.Hurt();
        Assert.Equal(1, Inf.life);
        // Once the bomb stock is used up, the next bomb goes through a purchase notice. The
        // asserts expect 2 bombs afterwards and item 1301 still at 1.
        ItemManager.instance.AddItem(ItemID.Diamond, 20);
        hud.UseSuperBomp();
        Assert.True(TestGame.IsOpen("NoticePanel"));
        Tap("NoticePanel", "OnOK");
        Assert.Equal(2, Inf.bombs);
        Assert.Equal(1, ItemManager.instance.GetItem(1301).Count);
        ItemManager.instance.AddItem(ItemID.Coin, 500);
        hud.UseSuperShield();
        Tap("NoticePanel", "OnOK");
        Assert.Equal(1, TestGame.Count(ItemID.Sheild));
        // The skill button leaves the run paused behind the EquipmentPanel.
        hud.UsePropSkill();
        Assert.True(TestGame.IsOpen("EquipmentPanel"));
        Assert.False(Inf.IsGameRunState());
    }

    [Fact]
    public void ComboAndTowerSliderSums()
    {
        GameRunUI hud = Run();
        // Given wave 3 of 5, the wave label shows the previous wave as done: 3 - 1 = 2, so "2/5".
        hud.ShowTowerAlertLabel(3, 10, 5);
        Assert.Equal("第3波敌人即将来临", hud.towerAlertLabel.text);
        Assert.Equal("2/5", hud.waveLabel.text);
        for (int i = 0; i < 5; i++) Inf.KillMonster(true);
        Assert.True(hud.comboObject.activeSelf);
        Assert.Equal("5", hud.killMonsterLabel.text);
        // The asserted 0.5 equals 5 kills over the 10 passed above, and by this frame the combo
        // display has timed out.
        Host.RunFrames(300);
        Assert.InRange(hud.towerSlider.value, 0.49f, 0.51f);
        Assert.False(hud.comboObject.activeSelf);
        // A wave number equal to the total selects the last-wave text instead of the numbered one.
        hud.ShowTowerAlertLabel(5, 10, 5);
        Assert.Equal("最后一波敌人即将来临", hud.towerAlertLabel.text);
    }

    [Fact]
    public void PauseCountsDownThenResumes()
    {
        GameRunUI hud = Run();
        Tap("GameRunPanel", "OnPause");
        Assert.True(TestGame.IsOpen("PausePanel"));
        Assert.False(Inf.IsGameRunState());
        Tap("PausePanel", "OnContinue");
        Assert.Equal("3", hud.pauseTimeLabel.text);
        string seen = "";
        // Records each new label value once, as it changes, until the run resumes or 140 frames
        // pass. The EndsWith check skips the frames where the label is unchanged.
        for (int i = 0; i < 140 && !Inf.IsGameRunState(); i++) { Host.RunFrames(1); if (!seen.EndsWith(hud.pauseTimeLabel.text)) seen += hud.pauseTimeLabel.text; }
        Assert.Equal("321GO!", seen);
        Assert.True(Inf.IsGameRunState());
        Assert.False(hud.pauseTimeObj.activeSelf);
    }

    [Fact]
    public void PropRegistryAndCooldownFill()
    {
        GameRunUI hud = Run();
        Assert.Equal(2, PropManger.items.Count);
        PropItem magnet = PropManger.items[0];
        // Worked value: cdTime 5 and timeRemain 5, after Update(2), give (5 - 2) / 5 = 0.6 fill.
        magnet.cdTime = 5; magnet.timeRemain = 5; magnet.isCDing = true;
        magnet.Update(2);
        Assert.Equal(0.6f, magnet.spLogo.fillAmount, 3);
        // The registry rejects a second item with a type it already holds.
        Assert.Throws<System.ArgumentException>(() => PropManger.AddPropItem(new PropItem { type = PropType.Magnet }));
        // Reset stops every cooldown and empties its fill, including items that tests changed by
        // hand.
        PropManger.Reset();
        Assert.False(magnet.isCDing);
        Assert.Equal(0f, magnet.spLogo.fillAmount);
    }

    [Fact]
    public void GuideTypesSlowsAndEndsOnMove()
    {
        GameRunUI hud = Run();
        // Opening the guide halts the run. Its label first shows a fixed prompt and, 20 frames
        // later, switches to shootContent.
        hud.mGuidUI.ShowTextPanel(UITutorialType.Shoot);
        Assert.False(Inf.IsGameRunState());
        Host.RunFrames(3);
        Assert.Equal("左右滑动", hud.mGuidUI.labMsg.text);
        Host.RunFrames(20);
        Assert.Equal(hud.mGuidUI.shootContent, hud.mGuidUI.labMsg.text);
        // A single sideways key press ends the guide and resumes play.
        Input.SetKeyDown(KeyCode.A);
        Host.RunFrames(1);
        Assert.True(Inf.IsGameRunState());
        Assert.False(hud.mGuidUI.shootTu.activeSelf);

        // After the prop pickup, the finger hint slows time over frames until it freezes at 0 by
        // about 150 frames.
        Inf.PickUpProp(4);
        Assert.True(hud.mGuidUI.spFinger.activeSelf);
        Host.RunFrames(30);
        Assert.True(Time.timeScale < 1);
        Host.RunFrames(120);
        Assert.Equal(0f, Time.timeScale);
        LTUIInterface.instance.PauseGame();      // a pause and resume meanwhile: play does not freeze again
        LTUIInterface.instance.ResumeGame();
        Host.RunFrames(10);
        Assert.Equal(1f, Time.timeScale);
        hud.UsePropSkill();
        Host.RunFrames(10);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(hud.mGuidUI.spFinger.activeSelf);
    }

    [Fact]
    public void NoviceRunSkipsCgAndTutorialEndsOnMoves()
    {
        // A novice start opens SkipCGPanel first and holds the run until it is dismissed.
        TestGame.Start(novice: true);
        LTUIInterface.instance.GotoGameScene();
        Host.RunFrames(1);
        Assert.True(TestGame.IsOpen("SkipCGPanel"));
        Assert.False(Inf.IsGameRunState());
        Tap("SkipCGPanel", "SkipCG");
        TutorialUI tut = TestGame.Panel<TutorialUI>("TutorialPanel");
        Assert.True(tut.leftPanel.activeSelf);
        // The tutorial runs the game at 0.3 speed while it waits for input.
        Assert.Equal(0.3f, Time.timeScale, 3);
        Host.RunFrames(40);
        Assert.Equal("向左滑动，躲开前面的障碍", tut.contentLabel.text);
        // A press in the wrong direction leaves the tutorial on its left step; only A moves it on
        // to the right step.
        Input.SetKeyDown(KeyCode.D);
        Host.RunFrames(1);
        Assert.True(tut.leftPanel.activeSelf);
        Input.SetKeyDown(KeyCode.A);
        Host.RunFrames(1);
        Assert.True(tut.rightPanel.activeSelf);
        // A touch moving from x 100 to x 200 with only 10 of vertical travel counts as the swipe
        // that ends the tutorial. Ending it restores normal speed and resets the novice progress
        // value to 0.
        Input.SetTouches(new Touch { position = new Vector2(100, 500), phase = TouchPhase.Began });
        Host.RunFrames(1);
        Input.SetTouches(new Touch { position = new Vector2(200, 510), phase = TouchPhase.Moved });
        Host.RunFrames(1);
        Assert.False(TestGame.IsOpen("TutorialPanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, GameDataManager.getVali(G_DataType.NOVICEPROCESS));
    }

    [Fact]
    public void ReviveFreeThenCoinsThenCloseToMenu()
    {
        GameRunUI hud = Run();
        // With the single starting heart, one hit ends the life and opens the revive panel, and
        // the first revive costs nothing.
        Inf.Hurt();
        Assert.True(TestGame.IsOpen("ResurrectPanel"));
        ResurrectUI ui = TestGame.Panel<ResurrectUI>("ResurrectPanel");
        Assert.Equal("免费", ui.currency.num.text);
        Tap("ResurrectPanel", "OnResurrection");
        Assert.False(TestGame.IsOpen("ResurrectPanel"));
        Assert.True(Inf.IsGameRunState());
        Assert.Equal("yx_xuetiaolanse", hud.Hearts.Find("heart1").GetComponent<UISprite>().spriteName);

        // The second revive costs 50 coins. With none, the tap leaves the run halted; after adding
        // exactly 50, it succeeds and spends them all.
        Inf.Hurt();
        Assert.Equal("50金币", ui.currency.num.text);
        Tap("ResurrectPanel", "OnResurrection");
        Assert.False(Inf.IsGameRunState());
        ItemManager.instance.AddItem(ItemID.Coin, 50);
        Tap("ResurrectPanel", "OnResurrection");
        Assert.True(Inf.IsGameRunState());
        Assert.Equal(0, TestGame.Count(ItemID.Coin));

        Inf.Hurt();
        // The first close is expected to keep the panel open. Only after UpgradeItem(100) and one
        // frame does closing leave the run for RolesPanel.
        Tap("ResurrectPanel", "OnClose");
        Assert.True(TestGame.IsOpen("ResurrectPanel"));
        ItemManager.instance.UpgradeItem(100);
        Host.RunFrames(1);
        Tap("ResurrectPanel", "OnClose");
        Assert.False(TestGame.IsOpen("GameRunPanel"));
        Assert.True(TestGame.IsOpen("RolesPanel"));
        Assert.False(LTUIInterface.instance.IsRowing());
    }

    [Fact]
    public void BackToMenuEndsTheRunsPanelsSoTheNextRunHasAFreshHud()
    {
        TestGame.Start();
        // With role 103 unlocked, entering a run also opens ActivityGamePanel. Both exits from the
        // run, through revive close and through pause back to menu, must close it.
        LTUIInterface.instance.UnlockRole(103, true);
        LTUIInterface.instance.GotoGameScene();
        GameRunUI hud = GameRunUI.instance;
        Assert.True(TestGame.IsOpen("ActivityGamePanel"));
        Inf.Hurt();
        Tap("ResurrectPanel", "OnNewPlayerClick");
        Tap("ResurrectPanel", "OnClose");
        Assert.False(TestGame.IsOpen("ActivityGamePanel"));
        Assert.False(TestGame.IsOpen("PropGiftPanel"));
        LTUIInterface.instance.GotoGameScene();
        Tap("GameRunPanel", "OnPause");
        Tap("PausePanel", "OnBackMenu");
        Assert.False(TestGame.IsOpen("ActivityGamePanel"));
        LTUIInterface.instance.SelectRole(100);
        LTUIInterface.instance.GotoGameScene();
        // After going back to the menu, the next run must build a new HUD instead of reusing the
        // old one.
        Assert.NotSame(hud, GameRunUI.instance);
        Assert.False(TestGame.IsOpen("ActivityGamePanel"));
    }

    [Fact]
    public void SmallJobs()
    {
        Run();
        ClickItem click = new GameObject("c").AddComponent<ClickItem>();
        click.gameObject.AddComponent<UISprite>();
        // The item runs on real time with a lifetime of 3. Updata is called by hand after 45, 75
        // and 105 frames, and the expected sprite changes at each step until the item hides.
        click.lifeTime = 3; click.startTime = Time.realtimeSinceStartup;
        Host.RunFrames(45); click.Updata();
        Assert.Equal("gq_bossdianjihong", click.GetComponent<UISprite>().spriteName);
        Host.RunFrames(30); click.Updata();
        Assert.Equal("gq_bossdianjihuang", click.GetComponent<UISprite>().spriteName);
        Host.RunFrames(30); click.Updata();
        Assert.False(click.isShow);

        Hearts hearts = new GameObject("h").AddComponent<Hearts>();
        for (int i = 1; i <= 3; i++) { GameObject h = new GameObject("heart" + i); h.AddComponent<UISprite>(); h.transform.parent = hearts.transform; }
        // With two hearts, heart2 and heart3 end up on different sprites, which marks the boundary
        // at the count.
        hearts.UpdateHearts(2);
        Assert.Equal("yx_xuetiaolanse", hearts.transform.Find("heart2").GetComponent<UISprite>().spriteName);
        Assert.Equal("yx_xuetiaokongdi", hearts.transform.Find("heart3").GetComponent<UISprite>().spriteName);

        UIManager.instance.ShowPanel("UseGamePropsPanel");
        // Setting this value to 81 is expected to close the props panel within one frame.
        GameDataManager.setVal(G_DataType.Add_Distance_reduce_percent, 81f);
        Host.RunFrames(1);
        Assert.False(TestGame.IsOpen("UseGamePropsPanel"));

        UIManager.instance.ShowPanel("InputCodeView");
        Tap("InputCodeView", "OnSure");
        Assert.Equal("请输入兑换码！", TestGame.Alert());
        // The code grants 2000 coins once. The rejection after Restart shows the redemption
        // outlives a restart, while the coins stay at 2000.
        TestGame.Panel<InputCodeUI>("InputCodeView").inputText.text = "LTGIFT2000";
        Tap("InputCodeView", "OnSure");
        Assert.Equal(2000, TestGame.Count(ItemID.Coin));
        Assert.False(TestGame.IsOpen("InputCodeView"));
        TestGame.Restart();
        UIManager.instance.ShowPanel("InputCodeView");
        TestGame.Panel<InputCodeUI>("InputCodeView").inputText.text = "LTGIFT2000";
        Tap("InputCodeView", "OnSure");
        Assert.Equal("兑换码无效", TestGame.Alert());
        Assert.Equal(2000, TestGame.Count(ItemID.Coin));

        UIManager.instance.ShowPanel("MainPanel");
        // The login success message hides the login button and sets the HasQihuLogin flag.
        Tap("MainPanel", "LoginQHSuccess");
        Assert.False(MainUI.instance.qihuLoginBtn.activeSelf);
        Assert.True(LTUIInterface.instance.HasQihuLogin);

        // Closing this tip panel is expected to end the run and open RolesPanel.
        BuyItemTipUI.Show(1300, "提示");
        Tap("BuyItemTipPanel", "OnClose");
        Assert.False(TestGame.IsOpen("GameRunPanel"));
        Assert.True(TestGame.IsOpen("RolesPanel"));
    }
}
