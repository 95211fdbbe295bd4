/*
 * Shows the player's own entry, a list of challengers from UIActivityManager, a
 * remaining-challenge counter and the shared reward countdown. Show opens the panel and ShowPage
 * stores the entry source and callback, refreshes the avatar when the role id changes, binds the
 * list, and fetches rank data when none is cached. A challenge spends an attempt, writes the enemy
 * id, stage and opponent avatar into GameDataManager, saves game data and opens the VS panel. When
 * no attempts are left, a purchase panel opens and a successful purchase retries the challenge.
 * Refreshing the challenger list costs items and falls back to a purchase flow, while OnClose
 * hides the countdown's event listener together with the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

//2015/12/30  新增加的需求
public class UICompetitionPanel : MonoBehaviour {
    private const string Name = "CompetitionPanel";
    /// <summary>
    /// Set in Awake and used by UIRankItemUI to forward challenge presses, so the panel must have
    /// awoken before any row is pressed.
    /// </summary>
    public static UICompetitionPanel instance;
    /// <summary>
    /// Starts at -1, so the first ShowPage with any other role id refreshes the avatar; the value
    /// is also passed to SaveGameData before a battle.
    /// </summary>
    private int curRoleId = -1;
    private EnterActivityFrom mFrom;
    private CallBack_Void_BII mCallback;
    private bool isGuid; // 是否第一次加载
    public UISprite selfAvatar;

    public List<UIRankItemUI> items;
    public Transform tranRoleContainer;
    public UILabel labTime;
    public UILabel labChanllengeTime;
    public UIActivityRewardTime timeClock;
    public UITweener[] tps;
    public UIProgressBar joinProcess;

    /// <summary>
    /// Set only by RefreshPage, true when the challenger list is non-empty; OnChanllenge and
    /// DealRefresh both refuse to act without it.
    /// </summary>
    private bool hasData = false;
    private GameObject rlModel;

    private void Awake() {
        instance = this;
        // Logs in to the activity once per panel instance, on load.
        UIActivityManager.Instance.LoginIn();
    }

    /// <summary>
    /// The computed depth is not passed on; the panel is always shown at depth 0.
    /// </summary>
    public static void Show(EnterActivityFrom from, int roleId, CallBack_Void_BII callback, bool isGuid, int depth = 0) {
        if (depth <= 0) {
            depth = UIManager.instance.GetTopPanelZ() + 100;
        }
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage(from, roleId, callback, isGuid);
    }

    private void ShowPage(EnterActivityFrom from, int roleId, CallBack_Void_BII callback, bool isGuid) {
        // Stays null, so the fetch below always receives the inline callback.
        CallBack_Void_B getdataCallback = null;
        mFrom = from;
        mCallback = callback;
        this.isGuid = isGuid;
        timeClock.Init();
        // The avatar sprite is rebuilt only when the role id differs from the last one shown.
        if (curRoleId != roleId) {
            curRoleId = roleId;
            RefreshRoleModel();
        }
        else {

        }
        RefreshPage();
        //设置页面数据，检查是否有数据需要显示
        if (!UIActivityManager.Instance.HaveData()) {
            // With no data yet the fetch runs and the counter shows 0/0 until the callback refills
            // it.
            UIActivityManager.Instance.GetActivityRankData(getdataCallback ?? ((result) => {
                if (result) {
                    RefreshPage();
                    RefreshChanllengeTimes(true);
                }
            }));
            RefreshChanllengeTimes(false);
            UIManager.instance.showAlertTip("正在加载数据！");
        }
        else {
            RefreshChanllengeTimes(true);
        }
    }

    private void RefreshRoleModel() {
        selfAvatar.spriteName = UIAvatarManager.GetAvatar(UIActivityManager.Instance.Avatarid).spriteName;
    }

    private void RefreshPage() {
        int childCount = items.Count;
        // Progress fills over six joins per day.
        joinProcess.value = UIActivityManager.Instance.TodayJoinActivityCount / 6f;

        // The callback reruns this method once a fetch succeeds; until then the returned list may
        // be null or empty, which the hasData check below handles.
        List<ActivityRankItem> chanllengers = UIActivityManager.Instance.GetChanllenges(result => {
            if (result) {
                RefreshPage();
            }
        });
        this.hasData = chanllengers!= null && chanllengers.Count > 0;
        // Called on every refresh, so each refresh also sends a new server query for the
        // countdown.
        timeClock.Show(hasData);
        if (hasData) {
            items[0].BindData(UIActivityManager.Instance.GetSelfRankData());
        }
        else {
            items[0].BindData(null);
        }
        // With 3 challengers and 5 slots, slots 1–3 get challengers 0–2 and slot 4 gets null.
        for (int i = 1; i < childCount; i++) {
            ActivityRankItem challenger = null;
            // Slot 0 shows the player; slot i shows challenger i−1, and slots beyond the list show
            // "-".
            if (chanllengers != null && chanllengers.Count >= i) {
                challenger = chanllengers[i - 1];
            }
            else {
                challenger = null;
            }
            items[i].BindData(challenger);
        }

        // Restarts every entry tween so the list animates in on each refresh.
        if (tps != null) {
            for (var i = 0; i < tps.Length; ++i) {
                var tp = tps[i];
                if (tp != null) {
                    tp.ResetToBeginning();
                    tp.PlayForward();
                }
            }
        }
    }

    //有礼物等待领取
    public void RefreshLoginReward() {
        UIActivityManager.Instance.LoginIn();
    }

    private void RefreshChanllengeTimes(bool hasData) {
        int total = 0;
        int remainingTimes = 0;
        if (hasData) {
            total = UIActivityManager.Instance.CanCompetitionTimeTotal;
            int usedTimes = UIActivityManager.Instance.HasCompetitionTimes;
            // Clamped at zero, e.g. a total of 5 with 7 used shows "0/5".
            remainingTimes = total - usedTimes > 0 ? total - usedTimes : 0;
        }
        labChanllengeTime.text = remainingTimes + "/" + total;
    }

    public void OnChanllenge(ActivityRankItem item) {
        // Both checks run before item is read, so a null row item stops here.
        if (UIActivityManager.Instance.GetSelfRankData() ==null || !hasData) {
            UIManager.instance.showAlertTip("网络异常，请检查你的网络");
            return;
        }
        // Any status other than these two falls through to the attempt check.
        switch (UIActivityManager.Instance.IsActivityOpen) {
            case ActivityStatus.未开启: UIManager.instance.showAlertTip("当前活动暂未开启，请耐心等待"); return;
            case ActivityStatus.已过期: UIManager.instance.showAlertTip("当前活动已结束，请等待下次开启"); return;
        }
        // An attempt is counted and the activity join recorded before the battle starts.
        if (UIActivityManager.Instance.HasCompetitionTimes < UIActivityManager.Instance.CanCompetitionTimeTotal) {//条件符合
            UIActivityManager.Instance.HasCompetitionTimes += 1;
            UIActivityManager.Instance.TodayJoinActivityCount += 1;
            // Closes the panel, which also drops the countdown listener, before the callback and
            // the battle setup.
            OnClose();
            if (mCallback != null) {
                mCallback.Invoke(true, item.userId, 1);
            }
            // The enemy id is read back by UIActivityVSPanel to load the opponent's rank data; the
            // score before the fight is stored alongside it.
            GameDataManager.setVal(G_DataType.VSPK_ENEMY_ID, item.userId);
            GameDataManager.setVal(G_DataType.NORMAL_STAGE_INDEX, 0);
            GameDataManager.setVal(G_DataType.CURRENT_STAGE_ID, 3);
            GameDataManager.setVal(G_DataType.SELF_BEFORE_FIGHT, item.score);
            LTUIInterface.instance.gameModel = GameModel.活动;
            //随机取一个玩家已经解锁的角色
            int roleCount = RoleManager.instance.GetRoleCount();
            List<int> unlockedRoles = new List<int>();
            List<int> lockedRoles = new List<int>();
            Item roleitem = null;
            // Role items use ids from 100, e.g. 3 roles check items 100, 101 and 102, matching the
            // offset of 100 removed in the VS panel.
            for (int i = 0; i < roleCount; i++) {
                roleitem = ItemManager.instance.GetItem((ItemID)(100 + i));
                if (roleitem.Count > 0) {
                    unlockedRoles.Add(roleitem.itemId);
                }
                else {
                    lockedRoles.Add(roleitem.itemId);
                }
            }
            // With every role owned the opponent avatar comes from owned roles; otherwise a
            // percent roll picks an unowned role.
            if (lockedRoles.Count <= 0) {
                // Throws if the player owns no roles.
                GameDataManager.setVal(G_DataType.VSPK_ENEMY_AVATER_ID, unlockedRoles[Random.Range(0, unlockedRoles.Count)]);
            }
            else {
                // Random.Range(0, 100) yields 0–99, so a rate of 30 picks an unowned role on 30 of
                // 100 rolls.
                if (Random.Range(0, 100) < UIActivityManager.Instance.GetVSUnLockRolrRate) {
                    GameDataManager.setVal(G_DataType.VSPK_ENEMY_AVATER_ID, lockedRoles[Random.Range(0, lockedRoles.Count)]);
                }
                else {
                    GameDataManager.setVal(G_DataType.VSPK_ENEMY_AVATER_ID, unlockedRoles[Random.Range(0, unlockedRoles.Count)]);
                }
            }
            
            DataController.instance.SaveGameData(curRoleId);//战斗前先保存一次玩家数据
            UIActivityVSPanel.Show();
        }
        else {//条件不符合开启购买页面
            // After a purchase succeeds the counter refreshes and the challenge is retried.
            CallBack_Void_B forceCallback = new CallBack_Void_B((result)=>{
                if (result) {
                    RefreshChanllengeTimes(true);
                    OnChanllenge(item);
                }
            });
            // Opened at depth 2000 with a callback that refreshes the counter and retries this
            // same challenge.
            UIActivityBuyChanllengeTimePanel.Show(forceCallback, 2000);
        }
    }

    public void ShowAbout() {
        UICompetitionAbountPanel.Show();
    }

    public void OnRefresh() {
        // The pay intent is logged on every press, before DealRefresh checks data or item count.
        LogSender.SaveIntentPayInfo(PayReason.BuyItem, 1000, -1, -1, PayPos.换一批, "");
        DealRefresh();
    }

    private void DealRefresh() {
        // Without data there is nothing to refresh: a warning, and nothing spent.
        if (!hasData) {
            UIManager.instance.showAlertTip("网络异常，请检查你的网络");
            return;
        }
        // Costs 10 of item 1; when that fails a purchase starts and a successful one retries the
        // refresh.
        if (ItemManager.instance.UseItem((ItemID)1, 10)) {
            // Rebinding the list after IgnoreRanks shows a new set of challengers.
            UIActivityManager.Instance.IgnoreRanks();
            RefreshPage();
        }
        else {
            //打开购买页面 
            PaymentManager.instance.StartBuyItem(-1, 1, 70, new CallBack_Void_BII(OnBuyResult));
        }
    }

    /// <summary>
    /// A failed purchase does nothing; a successful one reruns DealRefresh, which checks hasData
    /// and charges the cost again.
    /// </summary>
    private void OnBuyResult(bool result, int param1, int parma2) {
        if (result) {
            DealRefresh();
        }
    }

    public void ShowRank() {
        // Opened at depth 2000 with a callback that does nothing.
        UIActivityRankPanel.Show((result => { }), 2000);
    }

    public void ShowRewardUI() {
        UIActivityRewardPanel.Show((result => {}), 2000);
    }

    /// <summary>
    /// Hiding the countdown removes its listener; the next ShowPage re-adds it through RefreshPage
    /// and timeClock.Show.
    /// </summary>
    public void OnClose() {
        timeClock.Hide();
        UIManager.instance.HidePanel(Name, false);
    }
}
