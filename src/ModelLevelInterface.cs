/*
 * The calls the level mode makes into the host game: entering and finishing a level, pausing,
 * result logging, music and voices, shop and upgrade pages, resurrection and reward display.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ModelLevel_Gamelevel reaches the implementation through
/// ModelLevelManager.instance.levelInterface and calls EnterModelLevel when a level is opened.
/// </summary>
public interface ModelLevelInterface
{
    void EnterModelLevel();
    void ContinueGame();
    void GameOver();
    void UpdatePlayer();
    void UpdatePlayer(bool isFirstTime);
    void PurchaseDiamond();
    void PurchaseCoin();
    void ChallengeZeroStar();
    /// <summary>
    /// The purchase outcome comes back through the given callback.
    /// </summary>
    void BuyPermanentPhysical(ItemID itemId, int num, CallBack_Void_B buyPermanentPhysicalResult);
    bool shouldShowHelp();
    void GamePanelOnClose();
    Vector3 CalculateConstrainOffset(UIPanel panel, Vector2 min, Vector2 max);
    void SendGameOverLog(bool result);
    void StopBGMWhenModelLevelGameOver();
    void BackModelLevelListAndShow();
    void PlayGameResultVoice(bool isWin);
    void SetResurrectMessage(ChallengeFailedResultMessage message);
    void ShowRolePropertyUI();
    PushMessage GetPushMessage(int levelId, int Position);
    void GameFinish(int point);
    void GameFinish(float point);
    void PauseGame();
    void ResumeGame();
    void PlayStorySound(int soundId);
    void ShowSpecialPage(PageType page);
    void PlayStarReward(int index);
    void ShowEquipGifUI();
    void ShowElectricUI();
    void ShowEquipUI();
    void ShowWeaponUI();
    List<int> GetElectricCounts();
    bool IsShowElectricReward();
}
