/*
 * Runs the panel shown when the player dies. Each enable resets both button scales, refreshes the
 * promotion area and starts a pulse on the resurrect or upgrade button. It also asks for the run's
 * detail text, builds a hurt-posed role model and sets the resurrect price label. The promotion
 * area shows either a new-player gift or a VIP offer, and the VIP offer is rebuilt whenever an
 * ItemUpgradeEvent for item 803 arrives through the listener added in Awake and removed in
 * OnDestroy. A play counter kept in PlayerPrefs decides which button pulses, and lockPanel gates
 * the button handlers and the per-frame badge refresh.
 */
using UnityEngine;
using System.Collections;

public class ResurrectUI : MonoBehaviour
{
    public UILabel detailLabel;
    public UILabel tipLabel;
    public GameObject upgradeNumObj;
    public GameObject upgradeMask;
    public GameObject upgradeGroup;
    public GameObject resurrentGroup;
    public GameObject closeGroup;
    public Transform rolePos;
    GameObject player;

    /// <summary>
    /// Set in Awake, so it points at whichever panel instance woke last.
    /// </summary>
    public static ResurrectUI instance;

    public ChallengeFailedResultMessage message;
    public PriceItem currency;

    public TweenPosition vipTp;
    public UILabel freeResurrectLabel;
    public GameObject pushObj;
    public UIPayLabel payLabel;

    public GameObject priceLabel;

    public UILabel desLabel;

    /// <summary>
    /// Number of pulse cycles in ShowGuideButton; each cycle takes 0.7 s, so 100 cycles run for
    /// about 70 s.
    /// </summary>
    int flashNum = 100;
    public GameObject newPlayerObj;
    public TweenPosition newPlayerTP;

    /// <summary>
    /// While true, OnClose, OnUpgrade, OnResurrection and the Update refresh all do nothing;
    /// ShowAniScore clears it.
    /// </summary>
    bool lockPanel = false;
    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    /// <summary>
    /// Casts evt straight to ItemUpgradeEvent, and only item id 803 rebuilds the VIP push.
    /// </summary>
    public void OnRoleUpgradeEvent(object sender, GameEvent evt){
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        int itemId = (int)e.itemId;
        if (itemId == 803) {
            RefreshVipPush();
        }
    }
    void OnDestroy() {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }
    /// <summary>
    /// With type 0 the persisted play count picks the button to pulse. Counts 1 to 3 pulse
    /// resurrect. Above 3, a role below level 5 gets a coin flip and level 5 or higher pulses
    /// resurrect. A count of 0 pulses nothing but is still incremented. Type 1 always pulses
    /// resurrect without counting.
    /// </summary>
    public void updateBtnEffectAndTip(int type=0){
		int roleLevel= RoleManager.instance.GetRoleLevel( GameDataManager.getCurrentRoleId() );
		// Stops the previous pulse so only one button animates, but it also stops any other
		// coroutine on this component, including ShowAniScore.
		StopAllCoroutines();
        if (type == 0) {
            if (getPlayCount > 0 && getPlayCount <= 3) {
                // Resets the button that won't pulse, so it does not stay at a mid-tween scale.
                upgradeGroup.transform.localScale = Vector3.one;
                StartCoroutine(ShowGuideButton(resurrentGroup));
            } else if (getPlayCount > 3) {
                if (roleLevel < 5) {
                    // Random.Range with int arguments excludes the upper bound, so num is 0 or 1
                    // with equal chance.
                    int num = Random.Range(0, 2);
                    if (num == 0) {
                        resurrentGroup.transform.localScale = Vector3.one;
                        StartCoroutine(ShowGuideButton(upgradeGroup));
                    } else {
                        upgradeGroup.transform.localScale = Vector3.one;
                        StartCoroutine(ShowGuideButton(resurrentGroup));
                    }
                } else {
                    upgradeGroup.transform.localScale = Vector3.one;
                    StartCoroutine(ShowGuideButton(resurrentGroup));
                }
            }
            // Written through the property setter to PlayerPrefs, so the count survives restarts;
            // the first death moves it from 0 to 1.
            getPlayCount++;
        } else if (type == 1) {
            upgradeGroup.transform.localScale = Vector3.one;
            StartCoroutine(ShowGuideButton(resurrentGroup));
		}
	}

    /// <summary>
    /// Each cycle scales to 1.1 over 0.35 s and back to 1.0 over 0.35 s; the final yield only waits
    /// one frame.
    /// </summary>
    IEnumerator ShowGuideButton(GameObject btn)
    {
        for (int i = 0; i < flashNum; i++)
        {
            TweenScale.Begin(btn, 0.35f, Vector3.one * 1.1f);
            yield return new WaitForSeconds(0.35f);
            TweenScale.Begin(btn, 0.35f, Vector3.one * 1.0f);
            yield return new WaitForSeconds(0.35f);
        }
        yield return 1;
    }

    void OnEnable()
    {
        resurrentGroup.transform.localScale = Vector3.one;
        upgradeGroup.transform.localScale = Vector3.one;
        // The order below matters: the push and pulse are set first, then the detail request, then
        // the model and the price label.
        Debug.Log("ServerData.isShowResurrectCloseBtn  " + ServerData.isShowResurrectCloseBtn);
        MusicManager.instance.PlayHurt();
        RefreshPush();
        updateBtnEffectAndTip();

        int currentRoleId = GameDataManager.getCurrentRoleId();
        UpdateMissionInfo();

        //第一次复活
        int price = ItemManager.instance.GetItem((ItemID)800).price;
        CreateRoleModel();
        // Resurrection is free when IsFirstResurrect is 0, or on level 1 in level mode; price is
        // forced to 0 before pricing.
        if (LTUIInterface.instance.IsFirstResurrect == 0 || (ModelLevelManager.instance.CurLevelID == 1 && LTUIInterface.instance.gameModel == GameModel.LevelModel))
        {
            price = 0;
            // This local shadows the currency field, so the PriceItem field has to be reached
            // through this.currency.
            PayPrice currency = PayTools.GetPrice(price);
            this.currency.Refresh(currency);
        }
        else if (LTUIInterface.instance.IsFirstResurrect == 1 && (!PaymentManager.instance.paymentSdk.isCTCard()) && (!JoymengManager.instance.joymengSDK.IsCX()) && GameDataManager.getCurrentChannel() != GameChannel.TW)
        {
            // In this branch the item 800 price only selects the pay type; the label gets fixed
            // text per pay type with the icon hidden, instead of Refresh.
            PayPrice currency = PayTools.GetPrice(price);
            if (currency.payType == PayType.SMS)
            {
                this.currency.num.text = "0.1元";
                this.currency.icon.gameObject.SetActive(false);
            }
            else
            {
                this.currency.num.text = "50金币";
                this.currency.icon.gameObject.SetActive(false);
            }

        }
        else
        {
            PayPrice currency = PayTools.GetPrice(price);
            this.currency.Refresh(currency);
        }
    }

    public void UpdateMissionInfo()
    {
        // SetDetail is passed as a callback, so detailLabel is filled whenever RankManager invokes
        // it, not within this call.
        RankManager.instance.HandlePlayerScoreOnDie(SetDetail);
    }

    /// <summary>
    /// Waits out scoreAudio in steps of 6% of its length; a 2 s clip gives 0.12 s steps and 17
    /// waits, because 16 steps reach 1.92 s. It then unlocks the panel, shows the three button
    /// groups and starts the pulse.
    /// </summary>
    IEnumerator ShowAniScore()
    {
        int val = LTUIInterface.instance.GetPlayerRunScore();

        NGUITools.PlaySound(scoreAudio);
        float duration = scoreAudio.length;
        float aniTime = 0;
        float num = 0;
        while (aniTime < duration)
        {
            num = Mathf.Clamp01(aniCurve.Evaluate(aniTime / duration));
            aniTime += duration * 0.06f;
            yield return new WaitForSeconds(duration * 0.06f);
        }
        lockPanel = false;
        upgradeGroup.SetActive(true);
        resurrentGroup.SetActive(true);
        closeGroup.SetActive(true);
        updateBtnEffectAndTip(0);
        
    }

    public AudioClip scoreAudio;
    public AnimationCurve aniCurve;
    void Update()
    {
        if (!lockPanel)
        {
            // Runs every frame while unlocked, so the badge and mask follow level changes made in
            // the upgrade screen.
            ShowBuyOrUpgradeButton();
        }
    }


    void SetDetail(string info)
    {
        Debug.Log("ResurrectUI:  setDeatil : " + info);
        detailLabel.text = info;
    }


    /// <summary>
    /// The badge shows how many levels remain until 5 (level 2 shows 3). It is visible only for an
    /// unlocked role below 5 and is forced off on one channel. Role 100 at level 1 activates
    /// upgradeMask, and that mask blocks OnClose.
    /// </summary>
    void ShowBuyOrUpgradeButton()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        bool isRoleUnlock = RoleManager.instance.IsRoleUnlock(roleId);
        int level = RoleManager.instance.GetRoleLevel(roleId);
        if (level < 5)
        {
            upgradeNumObj.transform.FindChild("num").GetComponent<UILabel>().text = (5 - level).ToString();
        }
        upgradeNumObj.SetActive(isRoleUnlock && level < 5);

        if (GameDataManager.getCurrentChannel() == GameChannel.TangyouCMCC)
        {
            upgradeNumObj.SetActive(false);
        }

        if (roleId == 100 && level == 1)
        {
            upgradeMask.SetActive(true);
        }
        else
        {
            upgradeMask.SetActive(false);
        }
    }

    public void OnNewPlayerClick()
    {
        // Puts the gift panel 500 above the current top panel, so it draws over this one.
        int z = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel ("PropGiftPanel", z);
    }

    /// <summary>
    /// Persisted under PlayGameCount_reg, with 0 when the key is absent.
    /// </summary>
    int getPlayCount
    {
        get
        {
            return PlayerPrefs.GetInt("PlayGameCount_reg", 0);
        }
        set
        {
            PlayerPrefs.SetInt("PlayGameCount_reg", value);
        }
    }

    void CreateRoleModel()
    {
        int roleId = GameDataManager.getCurrentRoleId();

        // Destroys the model from a previous enable so models don't stack under rolePos.
        if (player != null)
        {
            Destroy(player);
        }

        player = RoleManager.instance.getRoleModel(roleId);
        player.transform.parent = rolePos;
        player.transform.localRotation = Quaternion.identity;
        player.layer = LayerMask.NameToLayer("UI");
        // The root goes to the UI layer and its children to layer 20, so the model renders with
        // the UI camera setup.
        NGUITools.SetChildLayer(player.transform, 20);
        player.transform.localScale = Vector3.one;
        player.transform.localPosition = Vector3.zero;
        player.AddComponent<UIAnimatorControl>().PlayHurt(0);
    }




	void OnClose()
	{
        // Closing is blocked while the upgrade mask shows or the panel is locked.
        if (upgradeMask.activeSelf || lockPanel)
        {
            return;
        }

        // Outside level mode both panels are hidden and the menu scene is loaded, and OnMenuLoaded
        // then sends ZoomIn to the object named Start. Level mode instead ends the level with
        // message.targetPoint.
        if (LTUIInterface.instance.gameModel != GameModel.LevelModel)
        {
            UIManager.instance.HidePanel("ResurrectPanel", false);
            UIManager.instance.HidePanel("GameRunPanel", false);
            LTUIInterface.instance.GotoMenuScene(OnMenuLoaded);
        }
        else    //闯关模式
        {
            UIManager.instance.HidePanel("ResurrectPanel", false);
            ModelLevelManager.instance.levelInterface.GameFinish(this.message.targetPoint);
        }
	}
	void OnMenuLoaded()
	{
		Debug.Log("GameOverUI : OnMenuLoaded");
        GameObject.Find("Start").SendMessage("ZoomIn");
	}

	void OnUpgrade()
	{
        if (lockPanel)
        {
            return;
        }

        // Opens the upgrade screen 500 in depth with Resurrect as the reason, then re-picks the
        // pulsing button, which also increments the play count.
        UpgradeUI.Show(GameDataManager.getCurrentRoleId(), EnterUpgradeUIReason.Resurrect, 500);

		updateBtnEffectAndTip(0);
	}

	//复活
	void OnResurrection()
	{
        // Ignored while locked; otherwise starts a paid resurrection at the game-over pay
        // position.
        if (lockPanel)
        {
            return;
        }
        if (LTUIInterface.instance.gameModel == GameModel.NormalType)    //正常游戏
        {
            LTUIInterface.instance.PayResurrect (PayPos.GAME_OVER_PAY);
        }
        else    //闯关模式
        {
            LTUIInterface.instance.PayResurrect(PayPos.GAME_OVER_PAY);
        }
    }

    public void RefreshPush()
    {
        // Both promotions are hidden first, so at most one is shown afterwards.
        pushObj.SetActive(false);
        newPlayerObj.SetActive(false);
        // The new-player gift appears only when its flag is set, both SDK checks are false, no
        // charge has been made yet and the channel is not TW.
        if (LTUIInterface.instance.UINewPlayerGifFirst && (!PaymentManager.instance.paymentSdk.isCTCard()) && (!JoymengManager.instance.joymengSDK.IsCX()) && PaymentManager.instance.getChargeCount() <= 0 && GameDataManager.getCurrentChannel() != GameChannel.TW)
        {
            RefreshNewPlayerGift();
        }
        else
        {
            RefreshVipPush();
        }
    }

    void RefreshNewPlayerGift()
    {
        newPlayerObj.SetActive(true);
        MusicManager.instance.PlayPushJJB();

        // Rewinding before PlayForward makes the slide-in replay on every refresh.
        newPlayerTP.ResetToBeginning();
        newPlayerTP.PlayForward();
    }

    void RefreshVipPush(){
        int lv = VipManager.instance.getVipLevel();
        // Non-VIP players get a buy offer priced from the VIP upgrade pay config. VIP players with
        // free resurrections left today see the remaining count, for example an allowance of 3
        // with 1 used shows 2/3. Otherwise the push is hidden.
        if (lv <= 0)
        {
            pushObj.SetActive(true);
            vipTp.ResetToBeginning();
            vipTp.PlayForward();
            freeResurrectLabel.text = "购   买";
            priceLabel.SetActive(true);
            PayConfigItem payItem = PayConfigManager.getPayConfig(VipManager.instance.GetVipUpgradePrice());
            payLabel.needShowCurrency = true;
            payLabel.BindData(payItem);
            desLabel.text = "VIP可免费享受复活特权。";
            
        }
        else {

            if (VipManager.instance.CanVipResurrectToday())
            {
                pushObj.SetActive(true);
                vipTp.ResetToBeginning();
                vipTp.PlayForward();
                freeResurrectLabel.text = "免费复活";
                priceLabel.SetActive(false);
                desLabel.text = "今天免费复活次数: " + (VipManager.instance.GetVipRessurectCount(-1) - VipManager.instance.TodayFreeResurrectCount).ToString() + "/" + VipManager.instance.GetVipRessurectCount(-1);
            }
            else {
                pushObj.SetActive(false);
                priceLabel.SetActive(false);
            }
        }
    }

    public void OnVipPushClick()
    {
        int lv = VipManager.instance.getVipLevel();
        // Non-VIP clicks log a pay intent and start the VIP upgrade; VIP clicks use a free
        // resurrection, which is only offered when CanVipResurrectToday held.
        if (lv <= 0)
        {
            LogSender.SaveIntentPayInfo(PayReason.VIP, 803, lv + 1, -1, PayPos.GAME_OVER_PAY, "");
            VipManager.instance.OnUpgradeVip();
        }
        else {
            System.DateTime now = System.DateTime.Now;
            System.DateTime lastTime = VipManager.instance.LastFreeResurrectTime;
            // Resets the daily counter when the last use fell on an earlier day; the year check
            // covers Dec 31 to Jan 1, where DayOfYear alone would not.
            if (lastTime.DayOfYear < now.DayOfYear || lastTime.Year < now.Year)
            {
                VipManager.instance.TodayFreeResurrectCount = 1;
            }
            else {
                VipManager.instance.TodayFreeResurrectCount++;
            }
            VipManager.instance.LastFreeResurrectTime = now;
            LTUIInterface.instance.PlayerResurrection();
        }
    }
}
