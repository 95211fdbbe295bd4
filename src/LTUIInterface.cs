/*
 * Connects the menu panels to the run held in mInf. It picks and upgrades roles through items and
 * GameDataManager, starts and ends runs by showing and hiding panels, answers run queries from
 * GameRunState's counters, and settles revives and store purchases. GotoGameScene resolves the
 * role, stores its index in I_ROLE_ID and calls StartRun; GotoMenuScene ends the run and hides
 * every panel in RunPanels. Pay spends game currency directly, or defers to payment and repeats
 * once the missing currency is bought. The PlayerPrefs flags read true when unset.
 */
using UnityEngine;
using System.Collections.Generic;

// The game's own bridge between the menus and the run (the run itself is mInf).
public class LTUIInterface
{
    public static LTUIInterface instance;
    /// <summary>
    /// The single run state that every run query and command here reads or changes; it is set by
    /// the constructor.
    /// </summary>
    public GameRunState mInf;

    public LTUIInterface(GameRunState inf)
    {
        mInf = inf;
    }

    public bool IsTowerTutorial;
    public int TowerPropBuyCount;
    public int UIGameDifficulty = 2;
    public bool HasChooseDifficult;
    public GameModel gameModel = GameModel.NormalType;
    public bool HasQihuLogin;
    public bool HasGaveRoleReward;
    public bool IsTestPet;

    // Revives used in this run: 0 = the free first one.
    public int IsFirstResurrect { get { return mInf.resurrectCount; } }

    public bool UINewPlayerGifFirst
    {
        // An unset key reads as 1, so a fresh install sees true; the setter does not call
        // PlayerPrefs.Save.
        get { return PlayerPrefs.GetInt("UINewPlayerGifFirst", 1) == 1; }
        set { PlayerPrefs.SetInt("UINewPlayerGifFirst", value ? 1 : 0); }
    }

    public bool UIIsTaskFirst
    {
        get { return PlayerPrefs.GetInt("UIIsTaskFirst", 1) == 1; }
        set { PlayerPrefs.SetInt("UIIsTaskFirst", value ? 1 : 0); }
    }

    /// <summary>
    /// Every panel a run may open; GotoMenuScene hides all of them.
    /// </summary>
    static readonly string[] RunPanels = { "GameRunPanel", "ResurrectPanel", PauseUI.Name, "UseGamePropsPanel", "TutorialPanel", "SkipCGPanel", "ModelLevelGamePanel", PropGiftUI.Name };

    // ---- roles (items 100-105: count 1 = owned, level = role level)
    // Takes an item id or a zero-based role index (RolesUI picks Random.Range(0, 6)).
    public void SelectRole(int roleId)
    {
        // For example, index 3 is stored as 103, while 103 stays 103.
        if (roleId < 100) roleId += 100;
        GameDataManager.setVal(G_DataType.selectedRoleID, roleId);
    }

    public int GetSelectedRoleId()
    {
        return GameDataManager.getVali(G_DataType.selectedRoleID);
    }

    public int GetRolesNum()
    {
        return RoleManager.instance.GetRoleCount();
    }

    public int GetRoleLevel(int roleId)
    {
        return RoleManager.instance.GetRoleLevel(roleId);
    }

    public int GetRoleMaxLevel()
    {
        return RoleManager.instance.GetRoleMaxLevel();
    }

    public void UpgradeRole(int roleId)
    {
        ItemManager.instance.UpgradeItem(roleId);
    }

    public void UnlockRole(int roleId, bool select)
    {
        // The role is granted only while it is locked, so an owned role's count stays at 1.
        if (!RoleManager.instance.IsRoleUnlock(roleId))
            ItemManager.instance.AddItem(roleId, 1);
        if (select)
            SelectRole(roleId);
    }

    public bool IsRowing()
    {
        // True in every run phase, Paused and Over included.
        return mInf.state != GameRunState.State.None;
    }

    // ---- scenes
    public void GotoGameScene()
    {
        UIManager.instance.HidePanel(RolesUI.Name, false);
        UIManager.instance.HidePanel(MainUI.Name, false);
        // level 1 teaches the tower fight until it has been passed once
        IsTowerTutorial = gameModel == GameModel.LevelModel && ModelLevelManager.instance.CurLevelID == 1 && ModelLevelCompleteManager.instance.GetStarNum(1) == 0;
        TowerPropBuyCount = 0;
        // the run plays the role the menu put in G_RoleId
        if (GameDataManager.getVali(G_DataType.G_RoleId) >= 100) SelectRole(GameDataManager.getVali(G_DataType.G_RoleId));
        int roleId = GameDataManager.getCurrentRoleId();
        // The run stores a zero-based index, so role 104 becomes 4; EquipmentManager adds the 100
        // back.
        GameDataManager.setVal(G_DataType.I_ROLE_ID, roleId - 100);
        // StartRun decides between Cg and Running, so the skip panel check has to come after it.
        mInf.StartRun(GetRoleLevel(roleId));
        UIManager.instance.ShowPanel("GameRunPanel", 0);
        if (mInf.state == GameRunState.State.Cg)
            UIManager.instance.ShowPanel("SkipCGPanel", 0);
    }

    public void GoToLevelModelScene()
    {
        // gameModel is set first because GotoGameScene reads it for the tower tutorial test.
        gameModel = GameModel.LevelModel;
        GotoGameScene();
        UIManager.instance.ShowPanel(UI_ModelLevelGamePanel.Name, 0);
        UI_ModelLevelGamePanel.instance.ResetValue();
    }

    // Ends the run's panels as leaving the run scene would, so the next run builds a fresh HUD.
    public void GotoMenuScene(CallBack_Void callBack)
    {
        mInf.EndRun();
        foreach (string name in RunPanels)
            UIManager.instance.HidePanel(name, true);
        // This needs the Start object from the first scene; ZoomOut is sent to it before the
        // callback runs.
        GameObject.Find("Start").SendMessage("ZoomOut");
        if (callBack != null)
            callBack();
    }

    // ---- run state
    public bool PauseGame()
    {
        return mInf.Pause();
    }

    public void ResumeGame()
    {
        mInf.Resume();
    }

    public bool IsGameRunState()
    {
        return mInf.IsGameRunState();
    }

    public void SaveGameStateAndPause()
    {
        // Pause may refuse when the run is not Running; PlayerPrefs are saved either way.
        mInf.Pause();
        PlayerPrefs.Save();
    }

    public int GetPlayerRunScore()
    {
        return mInf.score;
    }

    public int GetPlayerRunScoreWithAdd()
    {
        // For example, score 500 with 7 kills gives 570.
        return mInf.score + mInf.killCount * GameRunState.KillScore;
    }

    public int GetPlayerSingleRoundCurrencyWithAdd(ItemID id)
    {
        // Only the two coin ids have a run total, and doubleCoin doubles it, so 40 coins report
        // 80.
        if (id != ItemID.Coin_S && id != ItemID.Coin)
            return 0;
        return mInf.doubleCoin ? mInf.coins * 2 : mInf.coins;
    }

    public List<int> GetAllElectricItemCount()
    {
        // Returns a copy, so callers cannot change the run's counters.
        return new List<int>(mInf.electrics);
    }

    // The lottery popup opens when the run brought electric parts and the lottery is open (level 6 on).
    public bool IsShowElectricReward()
    {
        int sum = 0;
        foreach (int n in mInf.electrics) sum += n;
        // With 0 parts or a last level index of 5, it returns false without opening the panel.
        if (sum == 0 || ModelLevelManager.instance.lastLevelIndex() < 6)
            return false;
        UIManager.instance.ShowPanel("ElectricityLotteryPanel", 0);
        return true;
    }

    public void ShowTipUI(bool isWin)
    {
        // On confirm the run ends, and ZoomIn is sent to Start after GotoMenuScene's ZoomOut.
        TipUI.Show("提示", isWin ? "挑战成功" : "挑战失败", () => GotoMenuScene(() => GameObject.Find("Start").SendMessage("ZoomIn")));
    }

    public void ShowSpecialPage(PageType page)
    {
        ModelLevelInterface li = ModelLevelManager.instance.levelInterface;
        switch (page)
        {
            case PageType.Upgrade: li.UpdatePlayer(); break;
            case PageType.Store: li.PurchaseCoin(); break;
            case PageType.Equip: li.ShowEquipUI(); break;
            case PageType.Weapon: li.ShowWeaponUI(); break;
            case PageType.RoleProperty: li.ShowRolePropertyUI(); break;
            case PageType.Electric: li.ShowElectricUI(); break;
            case PageType.EquipGift: li.ShowEquipGifUI(); break;
        }
    }

    public void ShowTestPetPanl()
    {
        IsTestPet = true;
        UIManager.instance.ShowPanel(TestPet.Name, 0);
    }

    // ---- revive
    public void PayResurrect(PayPos pos)
    {
        // The first revive of a run is free, and so is every revive on level 1 of level mode.
        if (IsFirstResurrect == 0 || (ModelLevelManager.instance.CurLevelID == 1 && gameModel == GameModel.LevelModel))
        {
            PlayerResurrection();
            return;
        }
        // The price comes from item 800's definition.
        PayPrice p = PayTools.GetPrice(ItemManager.instance.GetItem((ItemID)800).price);
        // On the second revive, when the price is not SMS and none of the payment or channel
        // checks apply, it becomes 50 coins, with lessBuyNum holding the shortfall from PayTools.
        if (IsFirstResurrect == 1 && p.payType != PayType.SMS && !PaymentManager.instance.paymentSdk.isCTCard() && !JoymengManager.instance.joymengSDK.IsCX() && GameDataManager.getCurrentChannel() != GameChannel.TW)
            p = new PayPrice { itemId = (int)ItemID.Coin, payNum = 50, lessBuyNum = PayTools.Shortfall((int)ItemID.Coin, 50) };
        // grant is false, so paying revives through the callback instead of adding item 800.
        Pay(800, 1, p, false, PlayerResurrection);
    }

    public void PlayerResurrection()
    {
        mInf.Resurrect(GetRoleLevel(GameDataManager.getCurrentRoleId()));
        UIManager.instance.HidePanel("ResurrectPanel", false);
        // The HUD is refreshed only when it exists.
        if (GameRunUI.instance != null)
            GameRunUI.instance.Flush();
    }

    // ---- store
    public void PayBuyPropInStore(PropType type, PayPos pos)
    {
        int itemId = (int)type;
        // Magnet sells in fours and everything else in twos; the prop type's value serves as its
        // item id.
        int nums = type == PropType.Magnet ? 4 : 2;
        LogSender.SaveIntentPayInfo(PayReason.STORE, itemId, -1, nums, pos, "");
        // grant is true, so the bought props are added to the player's items before the tip shows.
        Pay(itemId, nums, PayTools.GetPrice(ItemManager.instance.GetItem(itemId).price), true, () => UIManager.instance.showAlertTip("购买成功"));
    }

    // Money prices go to payment; game currency is spent here, a shortfall asks payment for that currency.
    void Pay(int itemId, int nums, PayPrice p, bool grant, CallBack_Void onPaid)
    {
        // Any payType other than none hands the whole purchase to payment, and onPaid runs only on
        // success.
        if (p.payType != PayType.none)
        {
            PaymentManager.instance.StartBuyItem(-1, itemId, nums, (bool ok, int cid, int num) => { if (ok) onPaid(); });
        }
        else if (ItemManager.instance.UseItem(p.itemId, p.payNum))
        {
            // This is reached only after UseItem has deducted payNum of the currency; grant adds
            // the bought items before onPaid runs.
            if (grant)
                ItemManager.instance.AddItem(itemId, nums);
            onPaid();
        }
        else
        {
            // Buys lessBuyNum of the currency, then calls Pay again with the same arguments, which
            // should now find enough to spend; a failed purchase ends the chain.
            PaymentManager.instance.StartBuyItem(-1, p.itemId, p.lessBuyNum, (bool ok, int cid, int num) => { if (ok) Pay(itemId, nums, p, grant, onPaid); });
        }
    }
}
