/*
 * Runs the in-game HUD: it shows hearts, item counts, coins, kills and cooldown fills, and turns
 * button presses for the props, the equipment skill, missiles, bombs, the super shield and the
 * weapon upgrade into calls on LTUIInterface and its mInf. When an item's stock is zero, the
 * buttons pause the game and open a purchase prompt, and the purchase callbacks resume play. Start
 * subscribes to the game events and OnDestroy removes them, while OnEnable re-reads the role,
 * lives and counts each time the HUD is shown. Update advances the prop cooldowns, the equipment
 * cooldown, the combo pulse, the tower progress slider and the tutorial wave timer. World and
 * pointer positions are mapped into UI space with one shared formula.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class GameRunUI : MonoBehaviour {
	public Camera _camera;
    /// <summary>
    /// Assigned in Awake, so other code can reach the HUD without holding a reference; the last
    /// instance to wake wins.
    /// </summary>
    public static GameRunUI instance;
    public Transform Hearts;
	public GameObject hurtPrefan;
    public GameObject[] boxObjects;
    public UILabel shieldNum;
    public UILabel magnetNum;
    public UILabel superShieldNum;
    public UILabel  missileNum;
    public UILabel weaponLevel;
    public UILabel superbombNum;
    public UILabel currentCoin;
    public UILabel killMonsterLabel;
    public UISprite magnetSprite;
    public UISprite shieldSprite;
    public UISprite MagnetCDIcon;
    public UISprite ShieldCDIcon;
    public UISprite superShieldCDIcon;
    public UISprite missileCDIcon;
    public UISprite superBompCDIcon;
    public UISprite equipSkillCDIcon;
    //角色在屏幕上的位置，用来获得粒子
    private Vector3 playerPositionInScreen;
    private Camera Cam;
    public UILabel addCoinLabel;
    private LTUIInterface ltuiInterface;
    public GameObject targetEnemy;
    public UILabel enenyDistance;
    public GameObject cross;
    public GameObject crossSprite;
    public UISprite loadSprite;
    public LTAlphaAnima blankAnima;
    public LTAlphaAnima waterAnima;

    public int killRectX = 400;
    public int killRectY = 100;
    public int killMoveDistance = 100;
    /// <summary>
    /// Both scales are computed once when the component is created and map screen pixels onto a UI
    /// space 1280 units tall. On a 1080x1920 screen the scale is 0.667, so the screen point (540,
    /// 960) becomes (0, 0) after the x offset of half the width and the y offset of 640.
    /// </summary>
    float screenXScale = 1280f / Screen.height;
    float screenYScale = 1280f / Screen.height;

    private int maxLife;
    private int curLife;
    private int roleId;
    public GameObject PropSkillBtn;
    public UISprite equipSPrite;
    
    public GuidUI mGuidUI;

    private int equipId;
    public Vector3 CrawPosition;
    public GameObject killPos;
    public GameObject killSpritePrefab;
    public GameObject normalSkill;
    public GameObject towerSkill;
    public GameObject missileBtn;
    public GameObject bombBtn;
    public GameObject missileArea;
    public GameObject DriverButton;
    public GameObject comboObject;
    public UI_SpriteLabel comboLabel;
    public GameObject comboRewardPrefab;
    public GameObject towerAlertObj;
    public UILabel towerAlertLabel;

    public GameObject towerSliderObj;
    /// <summary>
    /// Tower-mode progress state: ShowTowerAlertLabel sets the wave totals, and OnKillMonsterEvent
    /// adds to towerSliderValue, which Update eases the slider toward.
    /// </summary>
    int nowTowerIndex = 0;
    float towerSliderValue = 0;
    int curWaveMonsterNum = 0;
    int curWaveKillMonster = 0;
    public UISlider towerSlider;
    public GameObject comboRewardPos;
    /// <summary>
    /// One-based wave whose tutorial timer is running; -1 means no timer, and Update resets it to
    /// -1 after the text panel fires once.
    /// </summary>
    int curWaveId = -1;
    int totalWave = 0;
    bool hasTowerTutorialCache = false;
    /// <summary>
    /// Seconds to wait per tutorial wave, indexed by wave minus one; waves past the end reuse the
    /// last entry.
    /// </summary>
    public int[] waveWaitTime;
    float timeDistanceFromWave = 0;
    int comboCount = 0;

    public UISprite roleAvatar;
    /// <summary>
    /// Number of PropItems registered in InitPropManager; Update walks exactly this many entries of
    /// PropManger.items.
    /// </summary>
    int propCount = 0;
    public UILabel waveLabel;
    public UISprite electricSprite;
    public GameObject electricTarget;
    PropItem tmpPropItem;
    Camera mainCamera;
    Item equipItem;
    bool isLoad = false;
    bool isFlash = false;
    /// <summary>
    /// Full equipment cooldown and the seconds left of it; Update uses their ratio as the cooldown
    /// icon's fill.
    /// </summary>
    float equipSkillCdTime = 0;
    float equipRemainTime = 0;
    /// <summary>
    /// Set when prop 4 is picked up, so the next UsePropSkill call runs the guided skill use
    /// without the count and cooldown checks.
    /// </summary>
    bool isEquipGuid = false;
    private void Awake() {
        instance = this;
        // Only role 3 opens the activity panel; OnDestroy hides it again.
        if (GameDataManager.getVali(G_DataType.I_ROLE_ID) == 3) {
            UIActivityGamePanel.Show();
        }
    }
    private void Start() {
        // These five listeners stay registered while the HUD is disabled, which is why
        // OnRoleUpgradeResult checks activeSelf. Each one is removed in OnDestroy.
        GameEventDispatcher.addListener(G_CollectionCoinEvent.EVENT_TYPE, OnCoinCollectEvent);
        GameEventDispatcher.addListener(ItemCountChangeEvent.EVENT_TYPE, OnItemCountChangeEvent);
        GameEventDispatcher.addListener(ItemUpgradeEvent.EVENT_TYPE, OnRoleUpgradeResult);
        GameEventDispatcher.addListener(PickUpPropEvent.EVENT_TYPE, OnPickUpPropEvent);
        GameEventDispatcher.addListener(KillMosterEvent.EVENT_TYPE, OnKillMonsterEvent);
        InitPropManager();
    }

    private void InitPropManager() {
        // Clearing first keeps PropManger.items in step with propCount, which counts only the
        // items added below.
        PropManger.Clear();
        //道具1.磁铁
        PropItem magnetItem = new PropItem();
        magnetItem.itemId = ItemID.Magnet;
        magnetItem.type = PropType.Magnet;
        magnetItem.spLogo = MagnetCDIcon;
        magnetItem.labPropNum = magnetNum;
        // Reset is called after spLogo and labPropNum are assigned, so the item can start from its
        // UI references.
        magnetItem.Reset();
        PropManger.AddPropItem(magnetItem);
        propCount++;
        //护盾
        PropItem shieldItem = new PropItem();
        shieldItem.itemId = ItemID.Sheild;
        shieldItem.type = PropType.Shield;
        shieldItem.spLogo = ShieldCDIcon;
        shieldItem.labPropNum = shieldNum;
        shieldItem.Reset();
        PropManger.AddPropItem(shieldItem);
        propCount++;
    }

        
    private void OnDestroy() {
        GameEventDispatcher.removeListener(G_CollectionCoinEvent.EVENT_TYPE, OnCoinCollectEvent);
        GameEventDispatcher.removeListener(ItemCountChangeEvent.EVENT_TYPE, OnItemCountChangeEvent);
        GameEventDispatcher.removeListener(PickUpPropEvent.EVENT_TYPE, OnPickUpPropEvent);
        GameEventDispatcher.removeListener(KillMosterEvent.EVENT_TYPE, OnKillMonsterEvent);
        GameEventDispatcher.removeListener(ItemUpgradeEvent.EVENT_TYPE, OnRoleUpgradeResult);
        UIActivityGamePanel.Hide();
    }

    private void OnEnable() {
        MusicManager.instance.PlayBGM1();
        // ltuiInterface must be set before Flush, which reads the role level through it. Flush in
        // turn sets roleId before the avatar lookup below.
        _camera = Camera.main;
        ltuiInterface = LTUIInterface.instance;
        Flush();
        InitHideObject();
        PropManger.Reset();
        mGuidUI.InitShowCount();
        mGuidUI.InitHasGuid();
        Cam = Camera.main;
        RefreshCollectCoin();
        roleAvatar.spriteName = ItemManager.instance.GetItem(roleId).spriteName;
        // The player's assumed screen spot is the horizontal center at two fifths of the height
        // from the bottom; MoveToElectricSprite starts its flight from there.
        playerPositionInScreen = new Vector3(Screen.width / 2f, Screen.height * 2 / 5f, 0);
        InitSkillTransform();
        towerSliderValue = 0;
        RefreshSkillBtn();
        UpdateWeaponLevel();
        // Cached once per enable, so the tutorial wave timer in Update stays off for runs that did
        // not start as tower tutorials.
        hasTowerTutorialCache = ltuiInterface.IsTowerTutorial;
    }
    //武器升级后刷新
    void OnRoleUpgradeResult(object sender, GameEvent _evt) {
        // Listeners stay attached while the HUD is hidden, so upgrade events during that time are
        // ignored here.
        if (!gameObject.activeSelf) {
            return;
        }
        ItemUpgradeEvent evt = (ItemUpgradeEvent)_evt;
        // Only an upgrade of the current role reloads the hearts and counts and rebuilds the road
        // and role.
        if ((int)evt.itemId == roleId) {
            Flush();
            ltuiInterface.mInf.createRoadAndRole(true);
        } else {
        }
    }

    public void RefreshSkillBtn() {
        int skillCheat = GameDataManager.getVali(G_DataType.I_CHEAT_SKILL);
        // The button's position depends on the distribution channel; visibility is decided
        // separately below.
        if(GameDataManager.getCurrentChannel() == GameChannel.WANDOUJIA)
        {
            PropSkillBtn.transform.localPosition = new Vector3(-80, -33, 0);
        }else{
            PropSkillBtn.transform.localPosition = new Vector3(-89, -382, 0);
        }
        // A negative cheat value forces the button on. Otherwise it is hidden in the level-1 tower
        // tutorial and in guide-type levels.
        if (skillCheat < 0) {
            PropSkillBtn.SetActive(true);
        }
        else if ((ModelLevelManager.instance.CurLevelID == 1 && ltuiInterface.IsTowerTutorial) || ModelLevelManager.instance.getModelLevelGameMessage(true).levelType == LevelType.Guid) {
            PropSkillBtn.SetActive(false);
        } else {
            PropSkillBtn.SetActive(true);
        }
    }

    public void HideSkillBtn() {
        // Moves the free-mode skill group 170 units to the side, the same offset that
        // ShowTowerSkillModel tweens to.
        normalSkill.transform.localPosition = new Vector3(170, 0, 0);
    }

    void InitHideObject() {
        targetEnemy.SetActive(false);
        mGuidUI.rlContent.SetActive(false);
        cross.SetActive(false);
        DriverButton.SetActive(false);
        comboObject.SetActive(false);
        towerSliderObj.SetActive(false);
        // Every optional overlay starts hidden on each enable; later events and calls turn them
        // on.
        pauseTimeObj.SetActive(false);
    }

    void InitSkillTransform() {
        normalSkill.transform.localPosition = Vector3.zero;
        towerSkill.transform.localPosition = Vector3.zero;
    }
    //设置踏板的位置
    public void SetTrail(Vector3 position, int trailId = 0)
    {
    }

    void InitTrail() {
    }

    IEnumerator HideTrail(int trailId) {
        yield return null;
    }

    void ShowDistancePanel(int meters) {
    }

    public void ShowBlankView(float time) {
        if (blankAnima != null) {
            // A negative start speed of one over the duration runs the fade the opposite way to
            // ShowWaterAnima. A time of 0.5 gives -2 per second.
            blankAnima.startSpeed = -1 / time;
            blankAnima.reset();
            blankAnima.startIntro();
        }
    }

    public void ShowWaterAnima(float time = 0.5f) {
        if (waterAnima != null) {
            // The speed is the reciprocal of the duration, so the default 0.5 seconds plays at 2
            // per second; a time of zero gives infinity in float.
            waterAnima.startSpeed = 1 / time;
            waterAnima.reset();
            waterAnima.startIntro();
        }
    }

    //隐藏
    public void HideDistancePanel() {
    }

    void OnPlayerHurt(int curLife) {
        this.curLife = curLife;
		UISprite heart;
        // Hearts are looked up by the child names heart1 to heartN. A missing child makes
        // FindChild return null, and GetComponent then throws.
        for (int i = 0; i < maxLife; i++) {
			heart = this.Hearts.FindChild("heart" + (i + 1)).GetComponent<UISprite>();
            if (i < curLife) {
                // Filled hearts use one sprite for the first two slots and another beyond them.
                // With maxLife 4 and curLife 3, hearts 1 and 2 get the first sprite, heart 3 the
                // second and heart 4 the empty one.
                if (i < 2) {
					heart.spriteName = "yx_xuetiaolanse";
                } else {
					heart.spriteName = "yx_xuetiaohuangse";
                }
            } else {
				heart.spriteName = "yx_xuetiaokongdi";
            }
			heart.MakePixelPerfect();
        }
    }

	public void PlayHurtParticle()
	{
		GameObject particleObject = (GameObject)GameObject.Instantiate(hurtPrefan);
		particleObject.transform.parent = this.transform;
        // CrawPosition is local to the HUD, so the particle appears at the same UI spot however
        // the world camera moves.
        particleObject.transform.localPosition = CrawPosition;
	}

    public void Flush() {
        roleId = GameDataManager.getCurrentRoleId();
        // The role level serves as the number of lives, and a fresh Flush refills curLife to that
        // maximum before the hearts are redrawn.
        maxLife = ltuiInterface.GetRoleLevel(roleId);
        curLife = maxLife;
        UpdateHearts();
        UpdatePropNum();
        equipSPrite.spriteName = EquipmentManager.instance.GetEquipSpriteByRole(roleId);
    }

    public void ShowBrokenSmoke(Vector3 objPosition) {
    }
	
    //随机任务获奖通知面板
    public void ShowRandomMissionAward(RandomMissionType type) {
        switch (type) {
            case RandomMissionType.TresureBox:
                ItemDropMgr.AddBox();
                PlayBoxAni();
                UIManager.instance.showAlertTip("获得宝箱");
                break;
            case RandomMissionType.CoinBag:
                // Coroutines are started and stopped by name because StopCoroutine with a string
                // only stops coroutines that were started with the same string. This pair restarts
                // any animation already running.
                StopCoroutine("MoveToCoinBagSprite");
                StartCoroutine("MoveToCoinBagSprite");
                UIManager.instance.showAlertTip("获得钱袋");
                break;
            case RandomMissionType.PropItem:
                StopCoroutine("MoveToPropItemSprite");
                // The integer form of Random.Range excludes its maximum, so the argument is 1, 2
                // or 3.
                StartCoroutine("MoveToPropItemSprite", Random.Range(1, 4));
                break;

            case RandomMissionType.Xiaobai:
                break;
        }
    }
    void Update() {
        //检查磁铁和护盾是否可用
        if (LTUIInterface.instance.mInf.IsGameRunState()) {
            for (int i = 0; i < propCount; i++) {
                tmpPropItem = PropManger.items[i];
                // Only items in cooldown are ticked; PropItem.Update handles the rest of the
                // countdown itself.
                if (tmpPropItem.isCDing) {
                    tmpPropItem.Update(Time.deltaTime);
                }
            }
            if (equipRemainTime > 0) {
                equipRemainTime -= Time.deltaTime;
                // The fill is the fraction of cooldown left: with a cooldown of 10 and 4 seconds
                // left, the icon is 0.4 full.
                equipSkillCDIcon.fillAmount = equipRemainTime / equipSkillCdTime;
            }
        }

        // The combo label grows from 1 to comboScale over comboChangeTime, shrinks back over the
        // same span, and the combo ends after comboWaitTime without a new kill. With the defaults
        // 2 and 0.2, the scale is 1.5 at 0.1 s, 2 at 0.2 s, 1.5 at 0.3 s and 1 at 0.4 s, and the
        // object hides at 2 s.
        if (isComboShow) {
            timeSnap = Time.time - comboStartTime;
            if (timeSnap >= comboWaitTime) {
                isComboShow = false;
                comboObject.SetActive(false);
                // Resetting the count here means the next shooting kill starts a new combo at 1.
                comboCount = 0;
            } else if (timeSnap <= comboChangeTime) {
                comboLabel.transform.localScale = Vector3.one * (1 + timeSnap / comboChangeTime * (comboScale - 1));
            } else if(timeSnap <= comboChangeTime * 2) {
                comboLabel.transform.localScale = Vector3.one * (comboScale - (timeSnap / comboChangeTime - 1) * (comboScale - 1));
            }
        }

        if (towerSliderValue != towerSlider.value) {
            // The displayed value eases toward the target at a rate of three times the frame time,
            // so progress jumps from kills animate smoothly.
            towerSlider.value = Mathf.Lerp(towerSlider.value, towerSliderValue, Time.deltaTime * 3);
        }

        // hasTowerTutorialCache is read once in OnEnable, so the per-frame wave timer only runs in
        // runs that started as tower tutorials.
        if(hasTowerTutorialCache)
        {
            if (curWaveId > 0) {
                if (ltuiInterface.IsGameRunState() && ltuiInterface.IsTowerTutorial) {
                    timeDistanceFromWave += Time.deltaTime;

                    float nextNeedTime;
                    // With three wait times, wave 2 uses waveWaitTime[1] and wave 5 uses the last
                    // entry, waveWaitTime[2].
                    if (curWaveId > waveWaitTime.Length) {
                        nextNeedTime = waveWaitTime[waveWaitTime.Length - 1];
                    } else {
                        nextNeedTime = waveWaitTime[curWaveId - 1];
                    }

                    if (timeDistanceFromWave > nextNeedTime) {
                        // The wave number is cast straight to UITutorialType, so wave ids must
                        // line up with that enum's values.
                        mGuidUI.ShowTextPanel((UITutorialType)curWaveId);
                        curWaveId = -1;
                    }
                }
            }
        }
    }
    public void SetEnemyShow(bool isShow)
    {
        targetEnemy.SetActive(isShow);
    }
    public void ShowTargetEnemy(Vector3 position, int distance) {
        // The main camera is cached on first use. If there is none yet, the marker is left where
        // it was.
        if (mainCamera == null) {
            if (Camera.main == null) {
                return;
            }
            mainCamera = Camera.main;
        }
        float posX;
        float posY;
        Vector3 posV = mainCamera.WorldToScreenPoint(position);
        posX = posV.x;
        posY = posV.y;
        // World position to screen pixels, then to UI space with the shared scale, centered on x
        // and shifted down by 640 on y.
        targetEnemy.transform.localPosition = new Vector3((posX - Screen.width * 0.5f) * screenXScale, posY * screenYScale - 640, 0);
        enenyDistance.text = distance + "米";
    }

    public void ShowTargetEnemy(int distance)
    {
        // This overload pins the marker at a fixed spot near the top and only updates the distance
        // text.
        targetEnemy.transform.localPosition = new Vector3(0, 350, 0);
        enenyDistance.text = distance + "米";
    }

    public void SetCrossShow(bool isShow) {
        cross.SetActive(isShow);
    }

    public void SetCroseePosition(Vector3 pos, bool load, bool flash)
    {
        // The sprites are swapped only when the load state changes, so repeated calls with the
        // same state cost nothing.
        if (isLoad != load) {
            crossSprite.gameObject.SetActive(!load);
            loadSprite.gameObject.SetActive(load);
            isLoad = load;
        }
        if (isFlash != flash) {
            isFlash = flash;
        }
        cross.transform.localPosition = new Vector3((pos.x - Screen.width * 0.5f) * screenXScale, pos.y * screenYScale - 640, 0);
    }
    public void UpdateCross(bool load, bool flash) {
        if (isLoad != load) {
            crossSprite.gameObject.SetActive(!load);
            loadSprite.gameObject.SetActive(load);
            isLoad = load;
        }
    }

    public void OnPause() {
        // During the tutorial the pause button does nothing. Otherwise the pause panel opens only
        // if PauseGame reports success.
        if (ltuiInterface.mInf.isTutorial())
        {
        }else
        {
            if(LTUIInterface.instance.PauseGame())
            {
                SDKManager.instance.sdkInstance.OnGamePause();
                PauseUI.Show(EnterPauseType.PauseSuccess);
            }
        }
    }

    void UseMagnet() {
        PropManger.UseProp(PropType.Magnet);
    }

    void UseShield() {
        PropManger.UseProp(PropType.Shield);
    }

    public void UsePropSkill() {
        //No Skill
        if (curLife == 0) {
            return;
        }
        //无敌状态中不能使用技能
        int invincibleCheat = GameDataManager.getVali(G_DataType.I_CHEAT_INVINCIBLE);
        // While the invincibility cheat is 1, the skill cannot be used.
        if (invincibleCheat == 1) {
            return;
        }
        equipId = EquipmentManager.instance.GetEquipidByRole(GameDataManager.getVali(G_DataType.I_ROLE_ID));
        if (isEquipGuid) {
            isEquipGuid = false;
            Time.timeScale = 1f;
            // The guided use skips the stock and cooldown checks and restores normal time scale.
            // The cooldown UseSkill writes through ref is then replaced by the equipment's own
            // value.
            LTUIInterface.instance.mInf.UseSkill(4, 1, ref equipSkillCdTime);
            equipSkillCdTime = EquipmentManager.instance.GetCurEquipCD();
            equipRemainTime = equipSkillCdTime;
            mGuidUI.Show(false);
        } else {
            // A running cooldown blocks the skill; Update counts equipRemainTime down to zero or
            // below.
            if (equipRemainTime > 0) {
                return;
            }
            equipItem = ItemManager.instance.GetItem(equipId);
            if (equipItem.Count > 0) {
                // The cooldown starts only if the skill actually fired, and the equipment count is
                // not reduced here.
                bool skillUsed = LTUIInterface.instance.mInf.UseSkill(4, 1, ref equipSkillCdTime);
                if (skillUsed) {
                    MusicManager.instance.PlayRoleSkill(GameDataManager.getCurrentRoleIndex());
                    equipSkillCdTime = EquipmentManager.instance.GetCurEquipCD();
                    equipRemainTime = equipSkillCdTime;
                }
            } else {
                // With no stock, the game is paused and the equipment screen opens for this role's
                // equipment.
                ltuiInterface.PauseGame();
                EquipmentUI.Show(equipId, 0, EquipmentUI.EnterEquipType.gamerun);
            }
        }
    }

    public void UseMissileClick(){
        //导弹的新手教学
        if(mGuidUI.tutorialType == UITutorialType.missile)
        {
            // Setting isClickMissile keeps MissileCrossAni following the pointer until
            // UseMissileRelease clears the flag.
            isClickMissile = true;
            StartCoroutine("MissileCrossAni");
            missileArea.gameObject.SetActive(true);
        }else{
            // Outside the missile tutorial step, missiles are blocked during a tower tutorial.
            if (ltuiInterface.IsTowerTutorial) {
                return;
            }
            int itemid = 1300;
            if(ItemManager.instance.GetItem(1300).Count > 0)
            {
                // One item 1300 is consumed at press time, before the player chooses a target on
                // release.
                isClickMissile = true;
                StartCoroutine("MissileCrossAni");
                missileArea.gameObject.SetActive(true);
                ItemManager.instance.UseItem(itemid,1);
                GameDataManager.addCostItem((ItemID)itemid, 1);
            }else
            {
                // With no stock, the game pauses and a prompt offers 4 items. An RMB price goes
                // through payment. Any other price is paid from the item it names, and if that
                // fails the player is sent to buy the currency item. Declining resumes play.
                ltuiInterface.PauseGame();
                Item itemMis = ItemManager.instance.GetItem(itemid);
                int priceMis = itemMis.price;
                PayConfigItem configMis = PayConfigManager.getPayConfig(priceMis);
                PayPrice price = PayTools.GetPrice(priceMis);
                LogSender.SaveIntentPayInfo(PayReason.purchaseProp, itemid, -1, 4, PayPos.WeaponPropPanel, "");
                NoticeUI.Show("是否立即购买" + 4 + "个" + itemMis.name + "?", (bool result) => {
                    if (result) {
                        if (price.payType == PayType.RMB) {
                            PaymentManager.instance.StartBuyItem(-1, itemid, 4, OnBuyMissileResult);
                        } else {
                            if(ItemManager.instance.UseItem(price.itemId,price.payNum)){
                                ItemManager.instance.AddItem(itemid, 4);
                                OnBuyMissileResult(true, -1, -1);
                            }else{
                                PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, OnBuyMissileResult);
                            }
                        }
                    } else {
                        ltuiInterface.ResumeGame();
                    }
                }, configMis, true);
            }
        }
    }

    public void ShowPropPackageResult(bool result, int itemid) {
        
    }
    bool isClickMissile = false;
    /// <summary>
    /// Follows the pointer once per frame, mapped into UI space like the other markers, until
    /// isClickMissile is cleared.
    /// </summary>
    IEnumerator MissileCrossAni() {
        Vector3 mousePosition;
        while (isClickMissile) {
            mousePosition = Input.mousePosition;
            missileArea.transform.localPosition = new Vector3((mousePosition.x - Screen.width * 0.5f) * screenXScale, mousePosition.y * screenYScale - 640, 0);
            yield return new WaitForEndOfFrame();
            
        }
    }
    public void UseMissileRelease() {
        Vector3 mousePosition = Input.mousePosition;
        //新手教学中的点击
        if (mGuidUI.tutorialType == UITutorialType.missile) {
            float x = mousePosition.x;
            float y = mousePosition.y;
            // The guide rect is normalized with y measured from the top, while the pointer's y is
            // from the bottom. For rect (0.1, 0.2, 0.3, 0.4) on a 1000x2000 screen, the accepted
            // area is x 100 to 400 and y 800 to 1600.
            float checkX = mGuidUI.missileRect.x * Screen.width;
            float checkXWidth = mGuidUI.missileRect.width * Screen.width + checkX;
            float checkY = Screen.height - mGuidUI.missileRect.y * Screen.height;
            float checkHeight = checkY - mGuidUI.missileRect.height * Screen.height;
            if (x < checkX || x > checkXWidth || y < checkHeight || y > checkY) {
                isClickMissile = false;
                // A release outside the guide area cancels the aim and parks the area 700 units to
                // the left before hiding it, and the tutorial step stays open.
                missileArea.transform.localPosition = new Vector3(-700, 0, 0);
                missileArea.gameObject.SetActive(false);
                return;
            }
            else {
                mGuidUI.EndTowerTutorial();
            }
        }
        
        // Guards against a release without a preceding press, which happens when a tower tutorial
        // or empty stock blocked the click.
        if (!isClickMissile) {
            return;
        }
        isClickMissile = false;
        missileArea.transform.localPosition = new Vector3(-700,0,0);
        missileArea.gameObject.SetActive(false);
        MusicManager.instance.PlayUseMagnet();
        ltuiInterface.mInf.UseMissile(mousePosition);
    }

    void PlayMissileSound() {
        MusicManager.instance.PlayMissileBoom();
    }
    void OnBuyMissileResult(bool result, int cid, int num)
    {
        // The purchase counter grows and play resumes whatever the result. Unlike the bomb and
        // shield callbacks, this one does not fire a missile afterward.
        ltuiInterface.TowerPropBuyCount += 1;
        ltuiInterface.ResumeGame();
    }
    public void UseSuperBomp() {

        // In the bomb tutorial step the bomb fires without using stock and ends the tutorial.
        if (mGuidUI.tutorialType == UITutorialType.bomb) {
            MusicManager.instance.PlayUseBomb();
            ltuiInterface.mInf.UseSuperBomp();
            mGuidUI.EndTowerTutorial();
        }else{
            if(ltuiInterface.IsTowerTutorial){
                return;
            }
            int itemid = 1301;
            // Item 1301 is the stock this button spends one of per use; UpdatePropNum shows the
            // same count on superbombNum.
            if(ItemManager.instance.GetItem(1301).Count > 0)
            {
                MusicManager.instance.PlayUseBomb();
                ltuiInterface.mInf.UseSuperBomp();
                ItemManager.instance.UseItem(itemid, 1);
                GameDataManager.addCostItem((ItemID)itemid, 1);
            }else
            {
                ltuiInterface.PauseGame();
                Item itemMis = ItemManager.instance.GetItem(itemid);
                int priceMis = itemMis.price;
                PayConfigItem configMis = PayConfigManager.getPayConfig(priceMis);
                PayPrice price = PayTools.GetPrice(priceMis);
                LogSender.SaveIntentPayInfo(PayReason.purchaseProp, itemid, -1, 2, PayPos.WeaponPropPanel, "");
                // Same purchase flow as missiles, but for 2 items, with OnBuyBombResult as the
                // callback.
                NoticeUI.Show("是否立即购买" + 2 + "个" + itemMis.name + "?", (bool result) => {
                    if (result) {
                        if (price.payType == PayType.RMB) {
                            PaymentManager.instance.StartBuyItem(-1, itemid, 2, OnBuyBombResult);
                        } else {
                            if(ItemManager.instance.UseItem(price.itemId,price.payNum)){
                                ItemManager.instance.AddItem(itemid, 2);
                                OnBuyBombResult(true, -1, -1);
                            }else{
                                PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, OnBuyBombResult);
                            }
                        }
                    } else {
                        ltuiInterface.ResumeGame();
                    }
                }, configMis, true);
            }
        }
    }
    void OnBuyBombResult(bool result, int cid, int num)
    {
        ltuiInterface.TowerPropBuyCount += 1;
        ltuiInterface.ResumeGame();
        // On success the bomb button's handler runs again. It fires if stock is now positive;
        // otherwise, as after buying only the currency item, the purchase prompt opens again.
        if (result){
            UseSuperBomp();
        }
    }
    //升级武器
    public void UpgradeWeapon() {
        // The weapon screen opens only outside tower tutorials and while the run is active, and
        // the game stays paused until that screen resumes it.
        if (ltuiInterface.IsTowerTutorial || !ltuiInterface.IsGameRunState()) {
            return;
        }
        int roleId = GameDataManager.getCurrentRoleId();
        int weaponId = UIWeaponManager.instance.GetWeaponIdByRole(roleId);
        ltuiInterface.PauseGame();
        WeaponUI.Show(weaponId, EnterWeaponFrom.None);
    }

    public void UseSuperShield() {
        // Item 3 is what this method checks and spends.
        int itemid = 3;
        //无敌状态中不能使用护盾
        if (GameDataManager.getVali(G_DataType.I_CHEAT_INVINCIBLE) == 1) {
            return;
        }

        if (ltuiInterface.IsTowerTutorial) {
            return;
        }

        // With stock, one item is consumed. Without it, the same two-item purchase flow runs, and
        // OnBuyShieldResult retries the use on success.
        if (ItemManager.instance.GetItem(itemid).Count > 0) {
			MusicManager.instance.PlayUseShield();
            ltuiInterface.mInf.UseSuperShield();
            ItemManager.instance.UseItem(itemid, 1);
            GameDataManager.addCostItem((ItemID)itemid , 1);
        } else
        {
            ltuiInterface.PauseGame();
            Item itemMis = ItemManager.instance.GetItem(itemid);
            int priceMis = itemMis.price;
            PayConfigItem configMis = PayConfigManager.getPayConfig(priceMis);
            PayPrice price = PayTools.GetPrice(priceMis);
            LogSender.SaveIntentPayInfo(PayReason.purchaseProp, itemid, -1, 2, PayPos.WeaponPropPanel, "");
            NoticeUI.Show("是否立即购买" + 2 + "个" + itemMis.name + "?", (bool result) => {
                if (result) {
                    if (price.payType == PayType.RMB) {
                        PaymentManager.instance.StartBuyItem(-1, itemid, 2, OnBuyShieldResult);
                    } else {
                        if(ItemManager.instance.UseItem(price.itemId,price.payNum)){
                            ItemManager.instance.AddItem(itemid, 2);
                            OnBuyShieldResult(true, -1, -1);
                        }else{
                            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, OnBuyShieldResult);
                        }
                    }
                } else {
                    ltuiInterface.ResumeGame();
                }
            }, configMis, true);
        }
    }
    
    public void ChangeButtonDepth(){
        // The button being taught is lifted to depth 15 above the others. Outside both tutorial
        // steps, both buttons return to 14.
        if (mGuidUI.tutorialType == UITutorialType.missile) {
            UIManager.SetDepth(15, missileBtn.transform, true, true);
        }else if (mGuidUI.tutorialType == UITutorialType.bomb) {
            UIManager.SetDepth(15, bombBtn.transform, true, true);
            UIManager.SetDepth(14, missileBtn.transform, false, true);
		} else {
            UIManager.SetDepth(14, bombBtn.transform, false, true);
            UIManager.SetDepth(14, missileBtn.transform, false, true);
        }
    }

	void OnBuyShieldResult(bool result,int cid,int num)
	{
        ltuiInterface.TowerPropBuyCount += 1;
        ltuiInterface.ResumeGame();
		// As with bombs, a successful purchase calls UseSuperShield again, which uses stock if
		// there is any now.
		if (result){
			UseSuperShield();
		}
	}

    void UpdateDiamond() {

    }
    TweenPosition[] towerAlertTweens;
    public void ShowTowerSkillModel()
    {
        //隐藏自由模式的 技能
        TweenPosition.Begin(normalSkill, 1.5f, new Vector3(170, 0, 0));
        TweenPosition.Begin(towerSkill, 2f, new Vector3(0, 170, 0));
        towerSliderObj.SetActive(true);
    }
    public void ShowTowerAlertLabel(int waveId, int monsterNum, int maxWave)
    {
        // At least two TweenPosition components are expected: the first plays here, and the second
        // is played by OnTowerAlertHaf. That method relies on this cache, so it must not run
        // before this one.
        towerAlertTweens = towerAlertObj.GetComponents<TweenPosition>();
        towerAlertObj.gameObject.SetActive(true);
        towerAlertTweens[0].ResetToBeginning();
        towerAlertTweens[0].PlayForward();
        bool isEnd = waveId == maxWave;
        if (isEnd) {
            towerAlertLabel.text = "最后一波敌人即将来临";
        } else {
            towerAlertLabel.text = "第" + waveId + "波敌人即将来临";
        }
        totalWave = maxWave;
        nowTowerIndex = waveId;
        // The label shows waves already finished: wave 3 of 5 reads 2/5, and the slider target
        // starts at 0.4.
        waveLabel.text = (waveId - 1) + "/" + maxWave;
        towerSliderValue = (float)(waveId - 1) / maxWave;
        curWaveKillMonster = 0;
        curWaveMonsterNum = monsterNum;
        // The value is clamped to 1 in case waveId passes maxWave + 1.
        if (towerSliderValue >= 1) {
            towerSliderValue = 1;
        }
        if(ltuiInterface.IsTowerTutorial)
        {
            // Only tower tutorials arm the wave timer that Update checks.
            curWaveId = waveId;
            timeDistanceFromWave = 0;
        }
    }
    public void OnTowerAlertHaf() {
        // Needs towerAlertTweens from a previous ShowTowerAlertLabel call, or it throws.
        towerAlertTweens[1].ResetToBeginning();
        towerAlertTweens[1].PlayForward();
    }
    //隐藏塔防模式的提示
    public void HideTowerAlertLabel() {
        towerAlertObj.SetActive(false);
    }

    public void ShowDriverButton() {
        DriverButton.SetActive(true);
    }

    public void OnDriverClick() {
        // The button is hidden on click so the weapon can be called only once per
        // ShowDriverButton.
        DriverButton.SetActive(false);
        ltuiInterface.mInf.CallWeapon();
    }

    IEnumerator MoveToBoxSprite() {
        yield return null;
    }

    IEnumerator MoveToBingGanSprite(int type) {
        yield return null;
    }

    IEnumerator MoveToElectricSprite() {
        Vector3 pos;
        // Loops until stopped: the sprite starts at the player's screen spot in centered
        // coordinates, glides toward the target at three times the frame time until within 0.02
        // world units, hides, waits 0.2 s and repeats.
        while (true) {
            pos = this.playerPositionInScreen;
            electricSprite.transform.localPosition = new Vector3(pos.x - Screen.width*0.5f, pos.y - Screen.height * 0.5f, 0 );
            electricSprite.gameObject.SetActive(true);
            Vector3 distance = electricSprite.transform.InverseTransformPoint(electricTarget.transform.position);
            while (Vector3.Distance(electricSprite.transform.position , electricTarget.transform.position) >0.02f) {
                electricSprite.transform.position = Vector3.Lerp(electricSprite.transform.position, electricTarget.transform.position, Time.deltaTime * 3f);
                yield return null;
            }
            electricSprite.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Reward type and amount parsed by PlayBingGanAni and committed on its next call.
    /// </summary>
    int g_data_type;
    int g_data_num;

    IEnumerator MoveToCoinBagSprite() {
        yield return null;
    }

    public void PlayBingGanAni(string type_data_num) {
        // The reward from the previous call is committed before the new string is parsed, so each
        // call applies the reward before it. On the first call both fields are still zero.
        GameDataManager.addVal((G_DataType)g_data_type, g_data_num);
        StopCoroutine("MoveToBingGanSprite");
        int type = 0;
        string[] arr = type_data_num.Split('_');
        // The string must have three parts separated by underscores, such as 1_5_20. Any other
        // shape keeps the previous reward and uses type 0, and a non-numeric part makes int.Parse
        // throw.
        if (arr.Length == 3) {
            type = int.Parse(arr[0]);
            g_data_type = int.Parse(arr[1]);
            g_data_num = int.Parse(arr[2]);
        }
        StartCoroutine("MoveToBingGanSprite", type);
    }

    public void PlayBoxAni() {
        StopCoroutine("MoveToBoxSprite");
        StartCoroutine("MoveToBoxSprite");
    }

    public void PlayElectricAni(int pickId) {
        // Pick id 11 uses its own sprite. Other ids map to a suffix of the id minus 6, so id 8
        // selects suffix 2.
        if (pickId == 11) {
            electricSprite.spriteName = "sqdl_xinpian";
        } else {
            electricSprite.spriteName = "sqdl_yuanjian_" + (pickId - 6);
        }
        StopCoroutine("MoveToElectricSprite");
        StartCoroutine("MoveToElectricSprite");
    }

    void UseProp(PropType type) {
        if (type == PropType.Magnet)
        {
            UseMagnet();
        }
        else if (type == PropType.Shield)
        {
            UseShield();
        }
    }

    void UpdatePropNum() {
        // Labels are read straight from item counts, so they stay correct however the counts
        // changed.
        magnetNum.text = ItemManager.instance.GetItem(ItemID.Magnet).Count.ToString();
        shieldNum.text = ItemManager.instance.GetItem(ItemID.Sheild).Count.ToString();
        superbombNum.text = ItemManager.instance.GetItem(1301).Count.ToString();
        superShieldNum.text = ItemManager.instance.GetItem(ItemID.Sheild).Count.ToString();
        missileNum.text = ItemManager.instance.GetItem(1300).Count.ToString();
    }

    public void UpdateWeaponLevel() {
        int curWeaponId = UIWeaponManager.instance.GetCurWeaponId();
        //不能超过最大进化等级
        int evoLevel = UIWeaponManager.instance.GetEvoLevel(curWeaponId);
		if (evoLevel < UIWeaponManager.instance.GetWeaponMaxEvoLevel()) {
            weaponLevel.text = "升级";
        } else {
            weaponLevel.text = "已满级";
        }
    }

    void UpdateHearts() {
        maxLife = ltuiInterface.GetRoleLevel(roleId);
        // Only the first maxLife heart children are shown; the rest are hidden but left in place.
        for (int i = 0; i < this.Hearts.childCount; i++) {
            this.Hearts.FindChild("heart" + (i + 1)).gameObject.SetActive(i < maxLife);
        }
        // Same fill rule as OnPlayerHurt, applied to the current curLife.
        for (int i = 0; i < maxLife; i++) {
            UISprite heart = this.Hearts.FindChild("heart" + (i + 1)).GetComponent<UISprite>();
            if (i < curLife) {
                if (i < 2) {
                    heart.spriteName = "yx_xuetiaolanse";
                } else {
                    heart.spriteName = "yx_xuetiaohuangse";
                }
            } else {
                heart.spriteName = "yx_xuetiaokongdi";
            }
            heart.MakePixelPerfect();
        }
    }

    void OnClose() {
        OnPause();
    }

    void RefreshCollectCoin() {
        currentCoin.text = GameDataManager.getVali(G_DataType.I_COLLECT_COIN).ToString();
    }

    public void OnCoinCollectEvent(object sender , GameEvent evt) {
        RefreshCollectCoin();
    }

    public void OnItemCountChangeEvent(object sender, GameEvent evt) {
        ItemCountChangeEvent c = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(c.itemId);
        // Only items tagged prop refresh the counters, so other item changes skip the five
        // lookups.
        if (item.tag == "prop") {
            UpdatePropNum();
        }
    }
    public void OnPickUpPetEvent(object sender, GameEvent evt ) {
    }

    public void OnPickUpPropEvent(object sender, GameEvent evt) {
        PickUpPropEvent gameEvent = (PickUpPropEvent)evt;
        int propId = gameEvent.propId;
        // Picking up prop 4 shows the skill button and guide and sets up the guided use in
        // UsePropSkill with no cooldown.
        if (propId == 4) {
            PropSkillBtn.SetActive(true);
            mGuidUI.Show(true);
            isEquipGuid = true;
            equipSkillCdTime = 0;
        }
	}

    public void OnKillMonsterEvent(object sender, GameEvent evt) {
        KillMosterEvent killEvt = (KillMosterEvent)evt;
        // Kills that are not from shooting only show a kill sprite. Shooting kills feed the combo
        // and the tower progress instead.
        if (!killEvt.isShoot) {
            ShowKillMonsterSprite();
        } else {
            ShowCombo();
            curWaveKillMonster++;
            // Each shooting kill adds one monster's share of one wave. With 10 monsters and 5
            // waves, that is 0.02, so 10 kills move the value from 0.4 to 0.6. A monster count of
            // zero makes the float division infinite.
            towerSliderValue += 1f / curWaveMonsterNum / totalWave;
        }
        
        killMonsterLabel.text = GameDataManager.getVali(G_DataType.I_KILL_MONSTER) + "";
    }

    float comboStartTime;
    bool isComboShow = false;
    float timeSnap = 0;
    public float comboWaitTime = 2f;
    public float comboScale = 2f;
    public float comboChangeTime = 0.2f;
    public void ShowCombo() {
        //重置时间
        isComboShow = true;
        comboStartTime = Time.time;
        comboCount++;
        comboObject.SetActive(true);
        comboLabel.ShowContent(comboCount + "");
        // Every fifth hit in a combo spawns a reward whose index is the combo divided by 5, so
        // combo 10 uses index 2.
        if (comboCount % 5 == 0) {
            CreateComboReward(comboCount / 5);
        }
    }

    public void CreateComboReward(int rewardIndex) {
        if (comboRewardPrefab != null) {
            GameObject rewardObj = NGUITools.AddChild(comboRewardPos, comboRewardPrefab);
            UISprite spriteReward = rewardObj.GetComponent<UISprite>();
            spriteReward.spriteName = "txt_dashatesha" + rewardIndex;
            spriteReward.MakePixelPerfect();
            // The sprite is first set to its native size and then enlarged by 1.2, so 100x50
            // becomes 120x60.
            spriteReward.SetDimensions((int)(spriteReward.width * 1.2f), (int)(spriteReward.height * 1.2f));
        } else {
            
        }
    }

    void ShowKillMonsterSprite() {
        if (killSpritePrefab == null) {
            return;
        }
        GameObject killObj = NGUITools.AddChild(killPos, killSpritePrefab);
        UISprite spKill = killObj.GetComponent<UISprite>();
        spKill.spriteName = killSpriteName[Random.Range(0, killSpriteName.Length)];
        spKill.MakePixelPerfect();
        // The integer form of Random.Range excludes its maximum, so positions fall within the
        // rect's edges and the tilt is 5 to 14 degrees.
        int posX = Random.Range(-killRectX,killRectX);
        int posY = Random.Range(-killRectY,killRectY);
        spKill.transform.localPosition = new Vector3(posX, posY, 0);
        int tiltAngle = Random.Range(5, 15);
        // The tilt's sign follows the side: sprites to the right lean one way and those to the
        // left the other.
        spKill.transform.localEulerAngles = new Vector3(0,0,posX > 0 ? tiltAngle : -tiltAngle);
        TweenPosition.Begin(killObj, 0.2f, new Vector3(posX, posY + killMoveDistance, 0));
    }

    public string[] killSpriteName;

    public void DestroyShield() {
        PropManger.DestroyShield();
    }

    public GameObject bulletDemage;

    public void ShowBulletDamage(int damage,Vector3 position, bool isCrit) {
        GameObject damageObj = NGUITools.AddChild(this.gameObject, bulletDemage);
        // Uses the camera cached in OnEnable and the shared screen-to-UI mapping. Crits show in
        // red and other hits in yellow.
        Vector3 posV = _camera.WorldToScreenPoint(position);
        damageObj.transform.localPosition = new Vector3((posV.x - Screen.width * 0.5f) * screenXScale, posV.y * screenYScale - 640, 0);
        UILabel bulletLabel = damageObj.GetComponent<UILabel>();
        if (bulletLabel != null) {
            bulletLabel.color = isCrit ? Color.red :Color.yellow;
            bulletLabel.text = damage + "";
        }
    }

    public void CreateClick(Vector3 createPosition, int id, float time) {
    }
    public void showpanel() {
        LTUIInterface.instance.ShowTestPetPanl();
    }
    public UILabel pauseTimeLabel;
    public GameObject pauseTimeObj;
    int beginCount = 3;
    public TweenScale numScale;
    public void ShowPauseTimeCount() {
        // The countdown restarts at 3 on every call and shows its first number at once.
        beginCount = 3;
        pauseTimeObj.SetActive(true);
        ShowPauseCountAni();
    }
    public void ShowPauseCountAni() {
        // Each call shows one step and then decrements. Calls run 3, 2, 1 and GO!, and the fifth
        // call hides the panel and resumes the game without decrementing.
        if (beginCount == 0) {
            pauseTimeLabel.text = "GO!";
        } else if (beginCount == -1) {
            pauseTimeObj.SetActive(false);
            ltuiInterface.ResumeGame();
            return;
        } else {
            pauseTimeLabel.text = beginCount + "";
        }
        MusicManager.instance.PlayPauseCount();
        // The scale tween is replayed from the start on every step, so each number pops the same
        // way.
        numScale.ResetToBeginning();
        numScale.PlayForward();
        beginCount --;
    }
}
