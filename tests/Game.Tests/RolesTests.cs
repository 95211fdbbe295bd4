/*
 * Checks the role screen and the upgrade, property and gift screens reached from it. It covers
 * labels and sprites, the price shown for each way a role is paid for, paging, buying, starting a
 * run and levelling. Roles starts a fresh game, shows a role and runs one frame, so each test
 * using it begins from the start-up state. Paging is locked after every page turn until ResetClick
 * is called. StartGame branches on whether a difficulty was chosen, the game mode and whether the
 * role is owned.
 */
using System.Threading;
using UnityEngine;
using Xunit;

public class RolesTests
{
    /// <summary>
    /// Starts a fresh game and shows roleId with one frame run, returning the role screen.
    /// </summary>
    static RolesUI Roles(int roleId)
    {
        TestGame.Start();
        RolesUI.Show(roleId, 0);
        Host.RunFrames(1);
        return RolesUI.instance;
    }

    static string L(string path) { return TestGame.Label(RolesUI.Name, path); }

    /// <summary>
    /// Reports whether the child at path is itself active, not whether it is visible in the
    /// hierarchy.
    /// </summary>
    static bool Active(string panel, string path) { return TestGame.Panel(panel).transform.Find(path).gameObject.activeSelf; }

    [Fact]
    public void RoleScreenShowsRoleAndPrice()
    {
        // Role 102 is unowned and coin-priced: level 1, price 20000 and a buy button, with its
        // node and life sprites differing by index.
        Roles(102);
        Assert.Equal("泰罗奥特曼", L("mTopArea/labTitle"));
        Assert.Equal("技能：泰罗光线", L("mBottomArea/labSkill"));
        Assert.Equal("LV.1", L("mBottomArea/labLevel"));
        Assert.Equal("金币加成10%", L("mBottomArea/labDesc"));
        Assert.Equal("20000", L("mRolesUIPayArea/rlContent/rlCurrency/labPrice"));
        Assert.Equal("xr_yongyoudian", RolesUI.instance.mBottomArea.nodes[0].spriteName);
        Assert.Equal("xr_xuanzhongdian", RolesUI.instance.mBottomArea.nodes[2].spriteName);
        Assert.Equal("gezi_lan", RolesUI.instance.mTopArea.lifes[0].spriteName);
        Assert.Equal("gezi_hei", RolesUI.instance.mTopArea.lifes[1].spriteName);
        Assert.True(Active(RolesUI.Name, "mButtonArea/buttonBuy"));
    }

    [Fact]
    public void PriceBranchOrderCoinDiamondMoneyFragmentFree()
    {
        // Role 103 is diamond-priced at 300. Two page turns back reach role 101, which is
        // money-priced at 30 with the currency sprite hidden.
        RolesUI ui = Roles(103);
        Assert.Equal("xr_zuanshitubiao", ui.mRolesUIPayArea.spCurrency.spriteName);
        Assert.Equal("300", ui.mRolesUIPayArea.labPrice.text);
        ui.ResetClick(); ui.PreBtnClick();
        ui.ResetClick(); ui.PreBtnClick();
        Assert.Equal("30 元", ui.mRolesUIPayArea.labPrice.text);
        Assert.False(ui.mRolesUIPayArea.spCurrency.gameObject.activeSelf);
        // Showing another role refreshes the same screen. 104 is fragment-only at 0 of 30, 105
        // shows a coin price together with the fragment row, and 100 shows no price area.
        RolesUI.Show(104, 0);
        Assert.False(ui.mRolesUIPayArea.rlCurrency.activeSelf);
        Assert.Equal("0/30", ui.mRolesUIPayArea.labPriceInFragment.text);
        RolesUI.Show(105, 0);
        Assert.Equal("50000", ui.mRolesUIPayArea.labPrice.text);
        Assert.True(ui.mRolesUIPayArea.rlFragment.activeSelf);
        RolesUI.Show(100, 0);
        Assert.False(ui.mRolesUIPayArea.rlContent.activeSelf);
    }

    [Fact]
    public void NextAndPreWrapRoundAfterResetClick()
    {
        RolesUI ui = Roles(105);
        // Page turns are refused until ResetClick, and paging wraps between 105 and 100 in both
        // directions; after a frame, the D and A keys turn pages the same way.
        ui.NextBtnClick();
        Assert.Equal(105, ui.curRoleId); // blocked until ResetClick
        ui.ResetClick(); ui.NextBtnClick();
        Assert.Equal(100, ui.curRoleId);
        ui.ResetClick(); ui.PreBtnClick();
        Assert.Equal(105, ui.curRoleId);
        ui.ResetClick();
        Input.SetKeyDown(KeyCode.D);
        Host.RunFrames(1);
        Assert.Equal(100, ui.curRoleId);
        Assert.Equal("小新", L("mTopArea/labTitle"));
        ui.ResetClick();
        Input.SetKeyDown(KeyCode.A);
        Host.RunFrames(1);
        Assert.Equal(105, ui.curRoleId);
    }

    [Fact]
    public void BuyRoleWithCoinsOrMoney()
    {
        RolesUI ui = Roles(102);
        // 20500 coins pay role 102's 20000 price, leaving 500, which the top label shows. The
        // owned role then gets an upgrade button and no price area.
        ItemManager.instance.AddItem(ItemID.Coin, 20500);
        ui.SendMessage("OnBuy");
        Assert.Equal(1, ItemManager.instance.GetItem(102).Count);
        Assert.Equal(500, TestGame.Count(ItemID.Coin));
        Assert.Equal("500", L("mTopArea/labCoin"));
        Assert.True(Active(RolesUI.Name, "mButtonArea/buttonUpgrade"));
        Assert.False(ui.mRolesUIPayArea.rlContent.activeSelf);
        // Role 101 is money-priced, so the unpaid buy leaves it unowned.
        RolesUI.Show(101, 0);
        ui.SendMessage("OnBuy");
        Assert.Equal(0, ItemManager.instance.GetItem(101).Count);
    }

    [Fact]
    public void StartGameChoosesDifficultyThenRuns()
    {
        RolesUI ui = Roles(100);
        // Without a difficulty chosen, StartGame first opens the difficulty choice. Its two
        // buttons toggle bac1 and bac2, and closing starts the run with role 100.
        ui.StartGame();
        Assert.True(TestGame.IsOpen(DifficultyChoice.Name));
        DifficultyChoice dc = DifficultyChoice.instance;
        dc.SetDifficult();
        Assert.True(dc.bac2.activeSelf && !dc.bac1.activeSelf);
        dc.SetEasy();
        Assert.True(dc.bac1.activeSelf && !dc.bac2.activeSelf);
        dc.Close();
        Assert.False(TestGame.IsOpen(DifficultyChoice.Name));
        Assert.True(TestGame.IsOpen("GameRunPanel"));
        Assert.Equal(100, GameDataManager.getVali(G_DataType.G_RoleId));
        Assert.Equal(2, GameDataManager.getVali(G_DataType.GameLevelDifficulty));
    }

    [Fact]
    public void StartGameGoesByMode()
    {
        RolesUI ui = Roles(100);
        // With difficulty already chosen and the level mode set, StartGame opens the level list
        // instead of a run.
        LTUIInterface.instance.HasChooseDifficult = true;
        LTUIInterface.instance.gameModel = GameModel.LevelModel;
        ui.StartGame();
        Assert.True(TestGame.IsOpen(ModelLevel_Gamelevel.Name));
    }

    [Fact]
    public void ButtonsOpenTheirPanels()
    {
        RolesUI ui = Roles(100);
        // Each button opens its panel over the role screen, while the pet button replaces it.
        ui.OpenEquipmentUI(); ui.OpenWeaponUI(); ui.BuyGoodsInStore(); ui.ShowAutomFamily(); ui.ShowEquipgif();
        foreach (string p in new[] { "EquipmentPanel", "WeaponPanel", "StorePanel", "AutomanFamilyGiftPanel", "EquipGiftPanel" })
            Assert.True(TestGame.IsOpen(p), p);
        ui.LookOnPet();
        Assert.True(TestGame.IsOpen("PetChoosePanel"));
        Assert.False(TestGame.IsOpen(RolesUI.Name));
    }

    [Fact]
    public void StartGameWithLockedRoleOpensLockView()
    {
        // Role 103 is not owned, so starting opens the lock view naming it; starting with an owned
        // role runs with role 100.
        RolesUI ui = Roles(103);
        LTUIInterface.instance.HasChooseDifficult = true;
        ui.StartGame();
        Assert.True(TestGame.IsOpen(LockRoleViewUI.Name));
        Assert.Equal("赛文奥特曼", TestGame.Label(LockRoleViewUI.Name, "nameLabel"));
        LockRoleViewUI.instance.OnStartWithOwnRole();
        Assert.True(TestGame.IsOpen("GameRunPanel"));
        Assert.Equal(100, GameDataManager.getVali(G_DataType.G_RoleId));
    }

    [Fact]
    public void ActivityTipBeforeLevelFiveAndClose()
    {
        RolesUI ui = Roles(100);
        // Before the needed level, entering the activity only shows a tip. OnClose is sent as a
        // message and closes the role screen.
        ui.EnterActivity();
        Assert.Equal("多人PK在通过第四关后开启", TestGame.Label("UITipPanel", "contentLabel"));
        ui.SendMessage("OnClose");
        Assert.False(TestGame.IsOpen(RolesUI.Name));
    }

    [Fact]
    public void GiftTimerCountsDown()
    {
        Roles(100);
        // The gift countdown starts at 59 or 60 in its first field and must change after a short
        // wait and two frames.
        string first = L("timeLabel");
        Assert.Matches("^(59|60):[0-5][0-9]:[0-9][0-9]$", first);
        Thread.Sleep(30);
        Host.RunFrames(2);
        Assert.NotEqual(first, L("timeLabel"));
    }

    [Fact]
    public void RideOpensAndClosesBackToRoles()
    {
        RolesUI ui = Roles(101);
        // Riding swaps the role screen for the ride screen, and closing the ride screen brings the
        // role screen back.
        ui.OnRide();
        Assert.True(TestGame.IsOpen("RideChoosePanel"));
        Assert.False(TestGame.IsOpen(RolesUI.Name));
        TestGame.Panel<RideChooseUI>("RideChoosePanel").OnClose();
        Assert.True(TestGame.IsOpen(RolesUI.Name));
    }

    [Fact]
    public void UpgradeFirstFreeThenPricedRefusedWhenShortStopsAtMax()
    {
        TestGame.Start();
        UpgradeUI.Show(100, EnterUpgradeUIReason.Normal);
        // Ten frames let the upgrade screen build. The first upgrade is free and raises role 100
        // to level 2.
        Host.RunFrames(10);
        Assert.Equal("免费升级", TestGame.Label(UpgradeUI.Name, "levelUpGroup/mPayArea/rlContent/labPrice"));
        UpgradeUI ui = TestGame.Panel<UpgradeUI>(UpgradeUI.Name);
        ui.OnUpgrade();
        Assert.Equal(2, RoleManager.instance.GetRoleLevel(100));
        Assert.Equal("2000", TestGame.Label(UpgradeUI.Name, "levelUpGroup/mPayArea/rlContent/labPrice"));
        // The next level costs 2000 coins, and with none the upgrade is refused.
        ui.OnUpgrade();
        Assert.Equal(2, RoleManager.instance.GetRoleLevel(100));
        ItemManager.instance.AddItem(ItemID.Coin, 7000);
        ItemManager.instance.AddItem(ItemID.Diamond, 50);
        // 7000 coins and 50 diamonds exactly pay for levels 3 to 5, leaving both at 0. At level 5
        // the upgrade button and next-level attributes hide, and a further upgrade does nothing.
        ui.OnUpgrade(); ui.OnUpgrade(); ui.OnUpgrade();
        Assert.Equal(5, RoleManager.instance.GetRoleLevel(100));
        Assert.Equal(0, TestGame.Count(ItemID.Coin) + TestGame.Count(ItemID.Diamond));
        Assert.False(ui.UpgradeBtn.activeSelf);
        Assert.False(ui.NextAttriTr.gameObject.activeInHierarchy);
        ui.OnUpgrade();
        Assert.Equal(5, RoleManager.instance.GetRoleLevel(100));
    }

    [Fact]
    public void OneKeyUpgradeRaisesToMax()
    {
        TestGame.Start();
        UpgradeMaxUI.Show(102);
        // The panel shows the role's maximum-level bonuses before anything is bought.
        Assert.Equal("金币加成40%", TestGame.Label(UpgradeMaxUI.Name, "maxCoinAttrLabel"));
        Assert.Equal("道具时间+4秒", TestGame.Label(UpgradeMaxUI.Name, "maxPropAttrLabel"));
        // With no diamonds the one-key upgrade is refused; 100 diamonds then take role 102 from 1
        // straight to 5 and close the panel.
        UpgradeMaxUI.instance.OnMaxUpgrade();
        Assert.Equal(1, RoleManager.instance.GetRoleLevel(102));
        ItemManager.instance.AddItem(ItemID.Diamond, 100);
        UpgradeMaxUI.instance.OnMaxUpgrade();
        Assert.Equal(5, RoleManager.instance.GetRoleLevel(102));
        Assert.False(TestGame.IsOpen(UpgradeMaxUI.Name));
    }

    [Fact]
    public void XPStonesLevelRoleThenPropertyUpgrades()
    {
        TestGame.Start();
        RolePropertyUI.Show(100);
        RolePropertyItem hp = RolePropertyUI.instance.items[0];
        Assert.Equal("血量:100", hp.NameLabel.text);
        // The first property row is priced 200.
        Assert.Equal("200", hp.priceLabel.text);
        // A property already at its cap for the role level alerts and opens the XP stone shop.
        hp.OnUpgrade();
        Assert.Equal("属性已达到最高等级请升级人物", TestGame.Alert());
        Assert.True(TestGame.IsOpen(XPStoneBuyUI.Name));
        ItemManager.instance.AddItem(ItemID.Coin, 5000);
        XPStoneBuyUI buy = TestGame.Panel<XPStoneBuyUI>(XPStoneBuyUI.Name);
        // SetNum1 sets the amount to one stone, bought with the 5000 coins added; using it raises
        // the role level to 2.
        buy.SetNum1();
        buy.BuyXPStone();
        Assert.Equal(1, TestGame.Count(ItemID.XPStone));
        XPStoneUI.Show(false);
        XPStoneUI.instance.OnUseXPStone();
        Assert.Equal(2, RolePropertyManager.instance.GetRoleLevel());
        // The listener is added after the stone is used, so it counts only the property upgrades
        // below.
        int events = 0;
        GameEventDispatcher.addListener(UI_RolePropertyUpgradeEvent.EVENT_TYPE, (s, e) => events++);
        ItemManager.instance.AddItem(ItemID.Coin, 600);
        // With 600 coins, three upgrade calls on the first property end with 0 coins, property
        // level 2, one upgrade event, a next price of 300 and fight value 600.
        hp.OnUpgrade(); hp.OnUpgrade();
        hp.OnUpgrade();
        Assert.Equal(0, TestGame.Count(ItemID.Coin));
        Assert.Equal(2, RolePropertyManager.instance.GetRoleProperty(100).GetPropertyLevel(0));
        Assert.Equal(1, events);
        Assert.Equal("300", hp.priceLabel.text);
        Assert.Equal(600, RolePropertyManager.instance.GetRoleProperty(100).FightValue);
    }

    [Fact]
    public void TaskLineOpensGiftAndBuyingItMovesOn()
    {
        RolesUI ui = Roles(100);
        Assert.Equal("新手任务：领取冲浪礼包", L("mTopArea/task/desLabel"));
        // The first beginner task opens its gift panel, whose buy grants 1000 coins and hides the
        // task.
        ui.mTopArea.task.OnClick();
        Assert.True(TestGame.IsOpen(TaskGiftUI.Name));
        Assert.Equal("1000", TestGame.Label(TaskGiftUI.Name, "itemNum"));
        Assert.Equal("立即领取", TestGame.Label(TaskGiftUI.Name, "btnLabel/label"));
        TaskGiftUI.instance.OnBuyClick();
        Assert.Equal(1000, TestGame.Count(ItemID.Coin));
        Assert.False(ui.mTopArea.task.gameObject.activeSelf);
        TaskGiftUI.instance.HidePanel();
        Assert.False(TestGame.IsOpen(TaskGiftUI.Name));
    }
}
