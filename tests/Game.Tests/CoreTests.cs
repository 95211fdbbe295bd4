/*
 * Drives the started test game through the menu, tip, daily-login, currency, item-storage and
 * start-scene flows, checking panels by name through the TestGame helpers. Each test calls
 * TestGame.Start first, and calls Restart where persisted state must be reread, so PlayerPrefs
 * values and item counts set before a restart have to survive it. Item changes are observed
 * through GameEventDispatcher listeners and through MainPanel labels once Host.RunFrames has let
 * the UI refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void StartOpensMenuWithManagers()
    {
        // Start must build a UIRoot carrying a UIManager and open MainPanel, and ItemManager must
        // already know the coin item's name.
        TestGame.Start();
        Assert.NotNull(GameObject.Find("UIRoot").GetComponent<UIManager>());
        Assert.True(TestGame.IsOpen("MainPanel"));
        Assert.Equal("金币", ItemManager.instance.GetItem(ItemID.Coin).name);
    }

    [Fact]
    public void TipShowsTextsAndCloses()
    {
        TestGame.Start();
        bool called = false;
        // The callback passed to Show must run only when the panel closes, so called stays false
        // until OnClose.
        TipUI.Show("提示", "内容", () => called = true);
        Assert.Equal("提示", TestGame.Label("UITipPanel", "titleLabel"));
        Assert.Equal("内容", TestGame.Label("UITipPanel", "contentLabel"));
        TestGame.Panel<TipUI>("UITipPanel").OnClose();
        Assert.False(TestGame.IsOpen("UITipPanel"));
        Assert.True(called);
    }

    [Fact]
    public void DailyLoginGivesDayCoinsThenNextDay()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("DailyLoginPanel");
        // The first claim shows x100, and OnSure adds exactly 100 coins, raises an alert and
        // closes the panel.
        Assert.Equal("x100", TestGame.Label("DailyLoginPanel", "coinNumLabel"));
        TestGame.Panel<SevenDayRewardUI>("DailyLoginPanel").OnSure();
        Assert.Equal(100, TestGame.Count(ItemID.Coin));
        Assert.Equal("获得100金币", TestGame.Alert());
        Assert.False(TestGame.IsOpen("DailyLoginPanel"));

        // the record of a claim made on another day: the streak goes on
        PlayerPrefs.SetString("loginDay", MD5Code.Encode(DateTime.Now.AddDays(-1).ToString("yyyyMMdd") + "_1_1"));
        // Restart rereads loginDay, so day two shows x200, and claiming it brings the total to 100
        // + 200 = 300.
        TestGame.Restart();
        UIManager.instance.ShowPanel("DailyLoginPanel");
        Assert.Equal("x200", TestGame.Label("DailyLoginPanel", "coinNumLabel"));
        TestGame.Panel<SevenDayRewardUI>("DailyLoginPanel").OnSure();
        Assert.Equal(300, TestGame.Count(ItemID.Coin));
    }

    [Fact]
    public void LoginStreakStopsAtDaySeven()
    {
        TestGame.Start();
        // A record from yesterday carrying streak 7 still shows x2000, the day-seven amount,
        // rather than moving past day seven.
        PlayerPrefs.SetString("loginDay", MD5Code.Encode(DateTime.Now.AddDays(-1).ToString("yyyyMMdd") + "_7_1"));
        UIManager.instance.ShowPanel("DailyLoginPanel");
        Assert.Equal("x2000", TestGame.Label("DailyLoginPanel", "coinNumLabel"));
    }

    [Fact]
    public void CurrencyLabelsShowCounts()
    {
        TestGame.Start();
        ItemManager.instance.AddItem(ItemID.Coin, 500);
        ItemManager.instance.AddItem(ItemID.Diamond, 7);
        // One frame lets the currency labels pick up the counts added above.
        Host.RunFrames(1);
        Assert.Equal("500", TestGame.Label("MainPanel", "currency/labelCoin"));
        Assert.Equal("7", TestGame.Label("MainPanel", "currency/labelDiamond"));
    }

    [Fact]
    public void CountsAndLevelsLastAcrossRuns()
    {
        TestGame.Start();
        ItemManager.instance.AddItem(ItemID.Coin, 250);
        // Both the count and the level must be persisted, so that the Restart below reloads 250
        // coins and level 2.
        ItemManager.instance.UpgradeItem((int)ItemID.XPStone, 2);
        TestGame.Restart();
        Assert.Equal(250, TestGame.Count(ItemID.Coin));
        Assert.Equal(2, ItemManager.instance.GetItem(ItemID.XPStone).Level);
    }

    [Fact]
    public void UseItemWhenShortSpendsNothing()
    {
        TestGame.Start();
        ItemManager.instance.AddItem(ItemID.Diamond, 5);
        var events = new List<ItemID>();
        // The listener records every ItemCountChangeEvent, so the test can show that a refused
        // spend raises none.
        GameEventDispatcher.addListener(ItemCountChangeEvent.EVENT_TYPE, (s, e) => events.Add(((ItemCountChangeEvent)e).itemId));
        // Asking for 6 of 5 diamonds must return false and leave the count and events untouched.
        // Spending exactly 5 succeeds, reaches 0 and raises one event.
        Assert.False(ItemManager.instance.UseItem(ItemID.Diamond, 6));
        Assert.Equal(5, TestGame.Count(ItemID.Diamond));
        Assert.Empty(events);
        Assert.True(ItemManager.instance.UseItem(ItemID.Diamond, 5));
        Assert.Equal(0, TestGame.Count(ItemID.Diamond));
        Assert.Equal(new[] { ItemID.Diamond }, events);
    }

    [Fact]
    public void UpgradeDispatchesItsEvent()
    {
        TestGame.Start();
        ItemID got = 0;
        GameEventDispatcher.addListener(ItemUpgradeEvent.EVENT_TYPE, (s, e) => got = ((ItemUpgradeEvent)e).itemId);
        // UpgradeItem must dispatch ItemUpgradeEvent with the item's id as well as raising its
        // level to 1.
        ItemManager.instance.UpgradeItem((int)ItemID.Magnet, 1);
        Assert.Equal(ItemID.Magnet, got);
        Assert.Equal(1, ItemManager.instance.GetItem(ItemID.Magnet).Level);
    }

    [Fact]
    public void ZoomInOpensRolesAndZoomOutReturnsToMenu()
    {
        StartSceneCtrl start = TestGame.Start();
        // SendMessage calls the start-scene handlers by name. ZoomIn must swap MainUI for RolesUI.
        start.SendMessage("ZoomIn");
        Assert.True(TestGame.IsOpen(RolesUI.Name));
        Assert.False(TestGame.IsOpen(MainUI.Name));
        start.SendMessage("LookOnPet");
        Assert.Equal(StartSceneCtrl.View.Pet, start.view);
        // After returning from the pet view, ZoomOut restores MainUI and leaves view at Menu.
        start.SendMessage("LookXiaoxinFromPet");
        start.SendMessage("ZoomOut");
        Assert.False(TestGame.IsOpen(RolesUI.Name));
        Assert.True(TestGame.IsOpen(MainUI.Name));
        Assert.Equal(StartSceneCtrl.View.Menu, start.view);
    }
}
