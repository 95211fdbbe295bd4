/*
 * Exercises the weapon, equipment and egg screens end to end. Each test opens a screen through its
 * Show method, calls its button handlers directly, and reads labels and active child groups by
 * transform path. SetCount sets an item to an exact count, so each price can be checked by the
 * amount left over. Group reports which of a screen's alternative attribute groups is visible. The
 * last test rewrites the equipment config through XmlCreater's non-public method and restores the
 * file afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GearTests
{
    /// <summary>
    /// Adds the difference from the current count, so the delta can be negative. For example,
    /// holding 50 coins, SetCount(Coin, 3000) adds 2950.
    /// </summary>
    static void SetCount(ItemID id, int n)
    {
        ItemManager.instance.AddItem(id, n - TestGame.Count(id));
    }

    /// <summary>
    /// Find returns null for a path that is not under the panel, and the dereference then throws,
    /// so a renamed child fails the test at once.
    /// </summary>
    static bool Active(string panel, string path)
    {
        return TestGame.Panel(panel).transform.Find(path).gameObject.activeSelf;
    }

    static string Group(string panel, params string[] groups)
    {
        // Joins the names of the active groups in the order given. One active group yields just
        // its name, none yields an empty string, and several yield a comma list.
        return string.Join(",", Array.FindAll(groups, g => Active(panel, g)));
    }

    const string W = "WeaponPanel";
    const string E = "EquipmentPanel";
    /// <summary>
    /// Child paths of the weapon panel's three attribute groups, written exactly as the panel names
    /// them.
    /// </summary>
    static readonly string[] WGroups = { "normalAttribute", "evoAttribute", "maxAttaribute" };

    [Fact]
    public void WeaponScreen_UpgradesEvolvesChangesWeaponAndCloses()
    {
        TestGame.Start();
        UIWeaponManager wm = UIWeaponManager.instance;
        // Weapon 1100 opens on the normal group: damage 10 now and 20 next, an upgrade price of
        // 100, and progress 0/3.
        WeaponUI.Show(1100, EnterWeaponFrom.Normal, 0);
        Host.RunFrames(1);
        WeaponUI ui = WeaponUI.instance;
        Assert.Equal("水枪", TestGame.Label(W, "nameLabel"));
        Assert.Equal("normalAttribute", Group(W, WGroups));
        Assert.Equal("10", TestGame.Label(W, "normalAttribute/nowDemage"));
        Assert.Equal("20", TestGame.Label(W, "normalAttribute/nextDamage"));
        Assert.Equal("100", TestGame.Label(W, "normalAttribute/upgradePriceItem/num"));
        Assert.Equal("0/3", TestGame.Label(W, "levelProcessLabel"));

        // With 150 coins, one upgrade at 100 leaves 50. The 60 frames give the progress display
        // time to reach 1/3.
        SetCount(ItemID.Coin, 150);
        ui.OnUpgradeEquip();
        Assert.Equal(50, TestGame.Count(ItemID.Coin));
        Host.RunFrames(60);
        Assert.Equal("1/3", TestGame.Label(W, "levelProcessLabel"));
        // A precision of 3 compares the slider value with 0.333.
        Assert.Equal(1f / 3, ui.levelSlider.value, 3);
        ui.OnNextClick();                        // the progress follows the shown weapon
        Assert.Equal("0/3", TestGame.Label(W, "levelProcessLabel"));
        ui.OnPreClick();
        Assert.Equal("1/3", TestGame.Label(W, "levelProcessLabel"));
        ui.OnUpgradeEquip();                     // short of coins: payment asked, unpaid
        // Holding 50 coins against a price of 100, the upgrade count stays 1 and no coin is taken.
        Assert.Equal(1, wm.GetUpgradeCount(1100));
        Assert.Equal(50, TestGame.Count(ItemID.Coin));

        // Two upgrades at 100 each fill the three steps, raise the weapon to level 2, reset the
        // count to 0 and switch to the evolve group priced 2000. That leaves 3000 - 200 - 2000 =
        // 800 after evolving.
        SetCount(ItemID.Coin, 3000);
        ui.OnUpgradeEquip();
        ui.OnUpgradeEquip();
        Assert.Equal(2, wm.GetWeaponLevel(1100));
        Assert.Equal(0, wm.GetUpgradeCount(1100));
        Assert.Equal("evoAttribute", Group(W, WGroups));
        Assert.Equal("2000", TestGame.Label(W, "evoAttribute/evoPriceItem/num"));

        // Evolving raises the evo level to 1 and brings back the normal group, because the level
        // cap has risen.
        ui.OnEvoWeapon();
        Assert.Equal(1, wm.GetEvoLevel(1100));
        Assert.Equal(800, TestGame.Count(ItemID.Coin));
        Assert.Equal("normalAttribute", Group(W, WGroups));

        // One-key evolve takes 200 of the 500 diamonds and moves the evo level from 1 to 3. The
        // egg entry then hides and modelHide shows.
        SetCount(ItemID.Diamond, 500);
        ui.OnKeyEvoWeapon();
        Assert.Equal(3, wm.GetEvoLevel(1100));
        Assert.Equal(300, TestGame.Count(ItemID.Diamond));
        Assert.False(Active(W, "mOpenEggEnter"));
        Assert.True(Active(W, "modelHide"));
        // OnUpgradeMax lifts the weapon to level 5, where the max group, with damage 50, replaces
        // the other groups.
        ui.OnUpgradeMax();
        Assert.Equal(5, wm.GetWeaponLevel(1100));
        Assert.Equal("maxAttaribute", Group(W, WGroups));
        Assert.Equal("50", TestGame.Label(W, "maxAttaribute/maxDamage"));

        ui.OnNextClick();
        Assert.Equal("泡泡枪", TestGame.Label(W, "nameLabel"));
        Assert.StartsWith("Weapon_1", ui.gunPos1.GetChild(0).name);    // level 1 models, not level 5's
        // The egg entry of the weapon now shown opens OpenEggUI titled with that weapon's name.
        TestGame.Click(W, "mOpenEggEnter");
        Assert.Equal("泡泡枪", TestGame.Label(OpenEggUI.Name, "titleLabel"));
        // Two steps back from 泡泡枪 pass 水枪 and land on 雷电枪.
        ui.OnPreClick();
        ui.OnPreClick();
        Assert.Equal("雷电枪", TestGame.Label(W, "nameLabel"));
        ui.OnClose();
        Assert.False(TestGame.IsOpen(W));
    }

    [Fact]
    public void WeaponScreen_AttributeGroupFollowsLevelAndEvolve()
    {
        TestGame.Start();
        WeaponUI.Show(1102, EnterWeaponFrom.Normal, 0);
        Assert.Equal("normalAttribute", Group(W, WGroups));            // level 1 < cap 2
        ItemManager.instance.UpgradeItem(1102);
        Assert.Equal("evoAttribute", Group(W, WGroups));               // at the cap of evolve 0
        UIWeaponManager.instance.AddEvoLevel(1102);
        Assert.Equal("normalAttribute", Group(W, WGroups));            // cap 3 after evolving
        ItemManager.instance.UpgradeItem(1102, 5);
        Assert.Equal("maxAttaribute", Group(W, WGroups));              // level 5 is max whatever the evolve level
        // At level 5 the quality sprite shown must be weapon_quality_4.
        Assert.Equal("weapon_quality_4", TestGame.Panel(W).transform.Find("nowQuality").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void WeaponScreen_EggButtonEvolvesForDiamonds()
    {
        TestGame.Start();
        WeaponUI.Show(1101, EnterWeaponFrom.Normal, 0);
        // The egg entry of an unevolved weapon opens for exchange. Opening takes 60 of 100
        // diamonds, raises the evo level to 1 and closes the egg screen.
        TestGame.Click(W, "mOpenEggEnter");
        Assert.True(TestGame.IsOpen(OpenEggUI.Name));
        Assert.Equal("泡泡枪", TestGame.Label(OpenEggUI.Name, "titleLabel"));
        Assert.Equal("可用碎片兑换", TestGame.Label(OpenEggUI.Name, "statusLabel"));
        SetCount(ItemID.Diamond, 100);
        OpenEggUI.instance.OnOpen();
        Assert.Equal(40, TestGame.Count(ItemID.Diamond));
        Assert.Equal(1, UIWeaponManager.instance.GetEvoLevel(1101));
        Assert.False(TestGame.IsOpen(OpenEggUI.Name));
    }

    [Fact]
    public void EquipmentScreen_BuysUpgradesMovesAndCloses()
    {
        TestGame.Start();
        // Equipment 1200, not yet owned, opens on the buy group priced 3000.
        EquipmentUI.Show(1200, 0, EquipmentUI.EnterEquipType.normal);
        Host.RunFrames(1);
        EquipmentUI ui = EquipmentUI.instance;
        string[] groups = { "buyAttribute", "normalAttribute", "maxAttaribute" };
        Assert.Equal("铁锚", TestGame.Label(E, "nameLabel"));
        Assert.Equal("铁锚砸击", TestGame.Label(E, "skillName"));
        Assert.Equal("buyAttribute", Group(E, groups));
        Assert.Equal("3000", TestGame.Label(E, "buyAttribute/buyPrice/num"));

        // Buying from 4000 coins leaves 1000 and shows cds of 20 now and 18 next. The upgrade at
        // 500 then reaches level 2 and leaves 500.
        SetCount(ItemID.Coin, 4000);
        ui.OnBuyEquipment();
        Assert.Equal(1, ItemManager.instance.GetItem(1200).Count);
        Assert.Equal("normalAttribute", Group(E, groups));
        Assert.Equal("20秒", TestGame.Label(E, "normalAttribute/nowCd"));
        Assert.Equal("18秒", TestGame.Label(E, "normalAttribute/nextCd"));
        Assert.Equal("40", TestGame.Label(E, "normalAttribute/nextDamage"));
        ui.OnUpgradeEquip();
        Assert.Equal(2, ItemManager.instance.GetItem(1200).Level);
        Assert.Equal(500, TestGame.Count(ItemID.Coin));
        // 150 diamonds cover the jump to level 5, where the max group shows a 12-second cd.
        SetCount(ItemID.Diamond, 150);
        ui.OnUpgradeMax();
        Assert.Equal(5, ItemManager.instance.GetItem(1200).Level);
        Assert.Equal("maxAttaribute", Group(E, groups));
        Assert.Equal("12秒", TestGame.Label(E, "maxAttaribute/maxCd"));

        // A key press plus one frame lets the panel's own input handling page the screen: D moves
        // forward to 飞盘, then A moves back.
        Input.SetKeyDown(KeyCode.D);
        Host.RunFrames(1);
        Assert.Equal("飞盘", TestGame.Label(E, "nameLabel"));
        Input.SetKeyDown(KeyCode.A);
        Host.RunFrames(1);
        ui.OnPreClick();
        Assert.Equal("彩虹炮", TestGame.Label(E, "nameLabel"));
        ui.OnBuyEquipment();                     // money price: unpaid
        Assert.Equal(0, ItemManager.instance.GetItem(1204).Count);
        // Next from 彩虹炮 lands on 铁锚 again.
        ui.OnNextClick();
        Assert.Equal("铁锚", TestGame.Label(E, "nameLabel"));
        // The skill description opens as a TipUI panel.
        ui.OpenSkillDes();
        Assert.True(TestGame.IsOpen(TipUI.Name));
        ui.OnClose();
        Assert.False(TestGame.IsOpen(E));
    }

    [Fact]
    public void EquipmentScreen_FromHudWithoutEquipment_ClosingResumesRun()
    {
        TestGame.Start();
        // In a running game, with no equipment owned, the HUD prop-skill call opens the equipment
        // screen and leaves the running state. Closing the screen must restore that state.
        LTUIInterface.instance.GotoGameScene();
        LTUIInterface.instance.mInf.state = GameRunState.State.Running;
        GameRunUI.instance.UsePropSkill();
        Assert.True(TestGame.IsOpen(E));
        Assert.False(LTUIInterface.instance.IsGameRunState());
        EquipmentUI.instance.OnClose();
        Assert.True(LTUIInterface.instance.IsGameRunState());
    }

    [Fact]
    public void EggScreen_NormalEquipAndWeapon()
    {
        TestGame.Start();
        // The entry is built on a bare GameObject beside a UIButton, and its handlers are called
        // directly.
        GameObject go = new GameObject("egg");
        go.AddComponent<UIButton>();
        UIOpenEggEnter egg = go.AddComponent<UIOpenEggEnter>();
        SetCount(ItemID.Coin, 1000);
        // OnNormal, with 1000 coins, opens the plain egg as openable.
        egg.OnNormal();
        Assert.Equal("扭蛋", TestGame.Label(OpenEggUI.Name, "titleLabel"));
        Assert.Equal("可以开启", TestGame.Label(OpenEggUI.Name, "statusLabel"));
        OpenEggUI.instance.OnOpen();                     // one prize drawn and granted
        string alert = TestGame.Alert();                 // e.g. 恭喜你获得 金币x2000: the count now held
        // The prize is random, so the test finds which of these ids the alert names and then
        // checks that the alert shows that item's current count.
        int[] prizes = { 20, 3, 21, 2, 1, 1410, 960, 961 };
        Item won = ItemManager.instance.GetItem(Array.Find(prizes, id => alert.StartsWith("恭喜你获得 " + ItemManager.instance.GetItem(id).name + "x")));
        Assert.Equal("恭喜你获得 " + won.name + "x" + won.Count, alert);

        SetCount(ItemID.Diamond, 120);
        // Each Init followed by OnClick opens the egg for one item. Between them, equipment 1203
        // is granted and weapon 1103 gains one evo level, using all 120 diamonds.
        egg.Init(1203, -1, 0, true, OpenEggFrom.Equip);
        egg.SendMessage("OnClick");
        OpenEggUI.instance.OnOpen();
        Assert.Equal(1, ItemManager.instance.GetItem(1203).Count);
        egg.Init(1103, -1, 0, true, OpenEggFrom.Weapon);
        egg.SendMessage("OnClick");
        OpenEggUI.instance.OnOpen();
        Assert.Equal(1, UIWeaponManager.instance.GetEvoLevel(1103));
        Assert.Equal(0, TestGame.Count(ItemID.Diamond));
    }

    [Fact]
    public void EggScreen_StatusRules()
    {
        TestGame.Start();
        UIOpenEggEnter egg = new GameObject("egg").AddComponent<UIOpenEggEnter>();
        egg.gameObject.AddComponent<UIButton>();
        // ToyCard1 serves as the fragment item for every entry below.
        int frag = (int)ItemID.ToyCard1;
        Func<string> status = () => TestGame.Label(OpenEggUI.Name, "statusLabel");

        // With 5 fragments needed and 4 held, the status asks for a purchase, and opening neither
        // takes fragments nor grants the item.
        egg.Init(1201, frag, 5, true, OpenEggFrom.Equip);
        SetCount(ItemID.ToyCard1, 4);
        egg.OnOpenEquip();
        Assert.Equal("碎片不足，需要购买", status());
        OpenEggUI.instance.OnOpen();                     // must buy: payment asked, unpaid
        Assert.Equal(0, ItemManager.instance.GetItem(1201).Count);
        Assert.Equal(4, TestGame.Count(ItemID.ToyCard1));
        // Holding exactly 5 switches the status to exchange at price 5. Opening then spends all 5
        // and grants one 1201.
        SetCount(ItemID.ToyCard1, 5);
        egg.OnOpenEquip();
        Assert.Equal("可用碎片兑换", status());
        Assert.Equal("5", TestGame.Label(OpenEggUI.Name, "priceItem/num"));
        OpenEggUI.instance.OnOpen();
        Assert.Equal(1, ItemManager.instance.GetItem(1201).Count);
        Assert.Equal(0, TestGame.Count(ItemID.ToyCard1));
        egg.OnOpenEquip();
        Assert.Equal("可以开启", status());              // owned
        egg.Init(1201, frag, -1, true, OpenEggFrom.Equip);
        // AddItem with -1 takes the owned piece back, so only the negative count accounts for the
        // openable status.
        ItemManager.instance.AddItem(1201, -1);
        egg.OnOpenEquip();
        Assert.Equal("可以开启", status());              // negative count skips the check

        // Weapon 1100 follows the same status rules. It lacks fragments while unevolved and
        // becomes openable once fully evolved.
        egg.Init(1100, frag, 5, true, OpenEggFrom.weapon);
        egg.OnOpenWeapon();
        Assert.Equal("碎片不足，需要购买", status());
        UIWeaponManager.instance.OnBuyOneKeyEvole(1100); // no diamonds: unpaid
        Assert.Equal(0, UIWeaponManager.instance.GetEvoLevel(1100));
        // Three AddEvoLevel calls reach evo level 3, the same level the one-key evolve reached
        // earlier.
        for (int i = 0; i < 3; i++) UIWeaponManager.instance.AddEvoLevel(1100);
        egg.OnOpenWeapon();
        Assert.Equal("可以开启", status());              // fully evolved
    }

    [Fact]
    public void CreateEquipConfig_RewritesModelsReadableAgain()
    {
        TestGame.Start();
        // The test rewrites the real config file under the output directory, so the file is read
        // first and written back in finally, even if an assertion fails.
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "config", "EquipmentConfig.json");
        string saved = File.ReadAllText(path);
        try
        {
            // CreateEquipConfig is non-public, so it is looked up by reflection with NonPublic |
            // Instance and invoked on the singleton.
            typeof(XmlCreater).GetMethod("CreateEquipConfig", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(XmlCreater.instance, null);
            List<EquipmentConfig> rows = null;
            FileUtil.loadConfig("EquipmentConfig", ref rows, null);
            // After the rewrite, all five rows share one model path while row 4 keeps its price id
            // and cd list. EquipmentManager must serve the new path at once.
            Assert.Equal(5, rows.Count);
            Assert.All(rows, r => Assert.Equal("Players/Equip/Equip_1", r.levelsModel));
            Assert.Equal(7203, rows[4].priceID);
            Assert.Equal(new[] { 16, 14, 12, 10, 8 }, rows[4].cds);
            Assert.Equal("Players/Equip/Equip_1", EquipmentManager.instance.GetEquipConfig(1204).levelsModel);
            // Unity appends (Clone) to instantiated objects, so the suffix is stripped before
            // comparing.
            Assert.Equal("Equip_1", EquipmentManager.instance.GetEquipModel(1204).name.Replace("(Clone)", ""));
        }
        finally
        {
            File.WriteAllText(path, saved);
        }
    }
}
