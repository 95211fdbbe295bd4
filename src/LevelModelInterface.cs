/*
 * Game-side implementation of ModelLevelInterface that forwards level-mode requests to
 * LTUIInterface, the UI panel manager, and the item, music and payment managers. GameOver and
 * ChallengeZeroStar read the run's coins and five electric item counts from LTUIInterface and bank
 * them through ItemManager before changing panels or scenes. Purchases run through PaymentManager:
 * BuyPermanentPhysical subscribes OnPayResult and stores the caller's callback in payCallBack, and
 * OnPayResult reports once, clears the field and unsubscribes. Because a second call overwrites
 * the stored callback, one purchase should be pending at a time.
 */
using SmartPatches;
using zFrame.CreatureSystem;
using System.Collections.Generic;
using UnityEngine;

public class LevelModelInterface : ModelLevelInterface
{
    /// <summary>
    /// Set by BuyPermanentPhysical and cleared by OnPayResult after the first payment result it
    /// receives.
    /// </summary>
    private CallBack_Void_B payCallBack = null;

    public void EnterModelLevel()
    {
        //将积分赛相关界面隐藏
        if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
        {
            UIManager.instance.HidePanel(PetAtlasUI.Name, true);
        }
        if (UIManager.instance.GetPanel("PetChoosePanel") != null)
        {
            UIManager.instance.HidePanel("PetChoosePanel", true);
        }

        LTUIInterface.instance.GoToLevelModelScene();
    }

    public void ContinueGame()
    {
        LTUIInterface.instance.PayResurrect(PayPos.ContinueGame);
    }

    private void ContinueResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            ContinueGame();
        }
    }

    public void GameOver()
    {
        //将 本局分数 写到 存档
        GameDataManager.setVal(G_DataType.highScore, LTUIInterface.instance.GetPlayerRunScoreWithAdd());

        //将获得的金币放入数据库
        ItemManager.instance.AddItem(ItemID.Coin_S, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Coin_S));

        //将获得的电量道具放到背包
        List<int> items = LTUIInterface.instance.GetAllElectricItemCount();
        // Reads exactly five entries, so the list must hold at least five counts. Slot i maps to
        // item id DIANLIANGLI + i and to today-count slot 7 + i. Example: items[2] = 3 adds 3 of
        // DIANLIANGLI + 2 and adds 3 to slot 9.
        for (int i = 0; i < 5; i++)
        {
            if (items[i] != 0)
            {
                ItemManager.instance.AddItem((int)ItemID.DIANLIANGLI + i, items[i]);
                ElectricManager.instance.AddTodayGetCount(7 + i, items[i]);

            }

        }




        //如果没有三星电量的弹层，则直接回到主菜单界面
        UIManager.instance.HidePanel("ModelLevelGamePanel", false);
        UIManager.instance.HidePanel("ResurrectPanel", false);
        UIManager.instance.HidePanel("GameRunPanel", false);
        // When the electric reward popup is to be shown, the menu scene is not loaded here, even
        // though the run panels are already hidden.
        if (LTUIInterface.instance.IsShowElectricReward() == false)
        {
            LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        }
    }

    void OnMenuLoaded()
    {
        Debug.Log("GameOverUI : OnMenuLoaded");
        // Runs as the callback passed to GotoMenuScene; it needs a scene object named Start that
        // handles a ZoomIn message.
        UIManager.instance.HidePanel("GameOverPanel", false);
        GameObject.Find("Start").SendMessage("ZoomIn");
    }

    public void UpdatePlayer()
    {
        UpgradeUI.Show(GameDataManager.getCurrentRoleId(), EnterUpgradeUIReason.Level_Model, 500);
    }

    public void PurchaseDiamond()
    {
        UIManager.instance.ShowPanel("StorePanel", 0);
    }

    public void PurchaseCoin()
    {
        UIManager.instance.ShowPanel("StorePanel", 0);
    }


    /// <summary>
    /// 0星挑战结算
    /// </summary>
    public void ChallengeZeroStar()
    {
        //将获得的金币放入数据库
        ItemManager.instance.AddItem(ItemID.Coin_S, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.Coin_S));

        //将获得的电量道具放到背包
        List<int> items = LTUIInterface.instance.GetAllElectricItemCount();
        // Same banking as GameOver, but without the high-score write or the daily electric counts.
        // It ends on a tip panel instead of a scene change.
        for (int i = 0; i < 5; i++)
        {
            if (items[i] != 0)
            {
                ItemManager.instance.AddItem((int)ItemID.DIANLIANGLI + i, items[i]);

            }
        }
        LTUIInterface.instance.ShowTipUI(false);
    }

    public void BuyPermanentPhysical(ItemID itemId, int num, CallBack_Void_B buyPermanentPhysicalResult)
    {
        // The handler is added for each purchase and removed only in OnPayResult, so it stays
        // attached until a payment result arrives.
        PaymentManager.instance.onPayResult += OnPayResult;
        payCallBack = buyPermanentPhysicalResult;
        int payCode = -1;

        // Coin purchases use code 230; every other item id falls through to the diamond code 231.
        if (itemId == ItemID.Coin_S)
        {
            payCode = PayCodes.PAY_GAME_LEVEL_PHYSIC_COIN;

        }
        else
        {
            payCode = PayCodes.PAY_GAME_LEVEL_PHYSIC_DIAMOND;

        }
        PaymentManager.instance.StartBuyItem(payCode, itemId, num);
    }

    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        // Only codes 230 to 250 inclusive reach the callback and close the buy panels. Any other
        // result still clears payCallBack and unsubscribes below.
        if (requestCode >= PayCodes.PAY_GAME_LEVEL_MODULES && requestCode <= PayCodes.PAY_GAME_LEVEL_MODULES_END)
        {

            if (resultCode == (int)PaymentManager.PaymentResultEnum.Succ)
            {
                if (payCallBack != null)
                {
                    payCallBack(true);
                }
            }
            else
            {

                if (payCallBack != null)
                {
                    payCallBack(false);
                }
            }


            BuyDiamondUI.Hide();
            BuyCoinUI.Hide();
        }
        payCallBack = null;
        PaymentManager.instance.onPayResult -= OnPayResult;
    }

    /// <summary>
    /// 判断：是否需要显示新手帮助
    /// </summary>
    /// <returns></returns>
    public bool shouldShowHelp()
    {
        int roleid = GameDataManager.getCurrentRoleId();
        Item itemData = ItemManager.instance.GetItem(roleid);
        // The role id is also used as the item id for the level lookup. Help shows only for role
        // 100 at level 1.
        if (roleid == 100 && itemData.Level == 1)
        {

            return true;
        }
        return false;
    }

    public void UpdatePlayer(bool isFirstTime)
    {
        // Ignores isFirstTime and passes -1 as the role id instead of the current role.
        UpgradeUI.Show(-1, EnterUpgradeUIReason.Level_Model, 500);
    }

    //暂停界面
    public void GamePanelOnClose()
    {
        if (LTUIInterface.instance.PauseGame() == true)
        {
            PauseUI.Show(EnterPauseType.PauseSuccess);
        }
    }

    /// <summary>
    /// 计算边界限制
    /// </summary>
    /// <param name="panel"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public Vector3 CalculateConstrainOffset(UIPanel panel, Vector2 min, Vector2 max)
    {
        // Always returns a zero offset, so no constraint is applied.
        return Vector3.zero;
    }

    /// <summary>
    /// 发送闯关游戏 LOG
    /// </summary>
    /// <param name="result"></param>
    public void SendGameOverLog(bool result)
    {
        // Saves and pauses the run before the score write and before the play log is sent.
        LTUIInterface.instance.SaveGameStateAndPause();
        //将 本局分数 写到 存档
        GameDataManager.setVal(G_DataType.highScore, LTUIInterface.instance.GetPlayerRunScoreWithAdd());

        AldeniaManager.instance.logSender.sendPlayLog(result);
    }

    /// <summary>
    /// 正常游戏失败时，停止BGM
    /// </summary>
    public void StopBGMWhenModelLevelGameOver()
    {
        LTUIInterface.instance.SaveGameStateAndPause();
        MusicManager.instance.StopBGM();
    }

    public void BackModelLevelListAndShow()
    {
        RolesUI.Show(-1, 0);

        // Requires a scene object named Start that carries StartSceneCtrl.
        GameObject.Find("Start").GetComponent<StartSceneCtrl>().BackFromLevelScene();
    }

    public void PlayGameResultVoice(bool isWin)
    {
        if (isWin)
        {
            MusicManager.instance.PlayWin();
        }
        else
        {
            MusicManager.instance.PlayFail();
        }
    }

    public void SetResurrectMessage(ChallengeFailedResultMessage message)
    {
        ResurrectUI.instance.message = message;
    }

    public void ShowRolePropertyUI()
    {
        // Uses the saved selected role id rather than getCurrentRoleId.
        RolePropertyUI.Show(GameDataManager.getVali(G_DataType.selectedRoleID, false));
    }

    public PushMessage GetPushMessage(int levelId, int Position)
    {
        return UIPushManager.instance.GetPushMessage(levelId, Position);
    }

    #region -  ModelLevelInterface 接口 -

    // Settles the level with the run's point and shows the result.
    public void GameFinish(int point)
    {
        UI_ModelLevelGamePanel.instance.ResetValue();
        UIManager.instance.HidePanel("ModelLevelGamePanel", false);
        // The reward is computed after the game panel is reset and hidden. The message is assigned
        // before Flush so the result panel redraws with this run's data.
        GameOverMessage message = ModelLevelManager.instance.gameOverAndGetReward(point);

        UIManager.instance.ShowPanel("ModelLevelResultPanel", 0);
        UI_ModelLevelResultPanel.instance.message = message;
        UI_ModelLevelResultPanel.instance.Flush();
    }

    public void GameFinish(float point)
    {
    }

    public void PauseGame() {
        LTUIInterface.instance.PauseGame();
    }

    public void ResumeGame()
    {
        LTUIInterface.instance.ResumeGame();
    }

    public void PlayStorySound(int soundId)
    {
        MusicManager.instance.PlayStorySound(soundId);
    }

    public void ShowSpecialPage(PageType page)
    {
        LTUIInterface.instance.ShowSpecialPage(page);
    }

    #endregion

    public void PlayStarReward(int index)
    {
        MusicManager.instance.PlayStarReward(index);
    }

    public void ShowEquipGifUI()
    {
        UIManager.instance.ShowPanel("EquipGiftPanel", 0);
        MusicManager.instance.PlayEquipGif();
    }

    public void ShowElectricUI()
    {
        // Example: lastLevelIndex 5 shows the tip, while 6 opens the lottery panel.
        if (ModelLevelManager.instance.lastLevelIndex() < 6)
        {
            TipUI.Show("提示", "组装奥特蛋在通过第五关后开启", null);
        }
        else
            UIManager.instance.ShowPanel("ElectricityLotteryPanel", 0);
    }

    public void ShowEquipUI()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        EquipmentUI.Show(EquipmentManager.instance.GetEquipidByRole(roleId), 0, EquipmentUI.EnterEquipType.normal);
    }

    public void ShowWeaponUI()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        WeaponUI.Show(UIWeaponManager.instance.GetWeaponIdByRole(roleId), EnterWeaponFrom.Normal, 0);
    }

    public List<int> GetElectricCounts()
    {
        return LTUIInterface.instance.GetAllElectricItemCount();
    }

    public bool IsShowElectricReward()
    {
        return LTUIInterface.instance.IsShowElectricReward();
    }
}
