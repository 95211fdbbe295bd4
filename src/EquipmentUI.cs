/*
 * Shows one equipment at a time, with its 3D model, stats and buy or upgrade controls. The player
 * steps through the whole equipment range by button, by the A/D keys or by a horizontal swipe. The
 * selected id lives in a static field that Show sets and OnNextClick and OnPreClick change. Every
 * change, item event or enable calls RefreshPage, which reloads the config and item data and
 * redraws. RefreshAttribute shows exactly one of three attribute groups: buy when the item is not
 * owned, max at the top level, and normal otherwise.
 */
using UnityEngine;
using UnityEngine.Pay;

public class EquipmentUI : MonoBehaviour {

    public const string Name = "EquipmentPanel";
    public enum EnterEquipType
    {
        normal = 1,
        gamerun = 2,
    }

    public Transform equipmentPos;
    public GameObject buyAttribute;
    public GameObject normalAttribute;
    public GameObject maxAttaribute;

    public UILabel descriptionLabel;
    public UISprite qualitySprite;
    public PriceItem buyPrice;
    public UILabel nameLabel;

    public GameObject particlePos;
    public GameObject UpgradeParticle;
    
    public PriceItem oneKeyCurrency;
    public UIPayLabel mQuickPayAnnotate;
    public UILabel skillName;

    public UIButtonLabel btnLabel;

    public PriceItem upgradePriceItem;
    public UILabel maxBtnLabel;
    public UILabel upgradeLabel;

    public Hearts nowStars;
    public Hearts nextStars;
    public UILabel nowCd;
    public UILabel nextCd;
    public UILabel nowDemage;
    public UILabel nextDamage;
    public GameObject upgradeGroup;

    public UILabel maxCd;
    public UILabel maxDamage;

    private GameObject equipModel;
    private EquipmentConfig equip;
    private Item equipItem;
    private EquipmentManager equipManager;
    /// <summary>
    /// Static, so it survives between openings; Show overwrites it before the page is drawn.
    /// </summary>
    static int equipId = 850;

    public static EquipmentUI instance;

    /// <summary>
    /// Screen position where the current one-finger touch began; Vector2.zero means it is not
    /// recorded yet.
    /// </summary>
    private Vector2 touchStart = Vector2.zero;
    /// <summary>
    /// Cleared after a swipe fires so one touch turns at most one page; it is re-armed once all
    /// fingers lift.
    /// </summary>
    private bool swipeArmed = false;
    /// <summary>
    /// Reference direction for the swipe angle test.
    /// </summary>
    private Vector2 mouseUp = Vector2.up;
    private bool lockPos = false;
    /// <summary>
    /// A move counts as a swipe only if its cosine with straight up lies strictly between -0.6 and
    /// 0.6, so the motion is mostly sideways.
    /// </summary>
    private float angleValue = 0.6f;
    /// <summary>
    /// Minimum horizontal travel, in pixels, before a swipe turns the page.
    /// </summary>
    private float length = 20f;
    /// <summary>
    /// Id of the equipment whose model is shown, so CreateModel rebuilds only when the selection
    /// changes; with 0, the first refresh builds a model unless equipId is 0.
    /// </summary>
    private int lastModelId = 0;

    public UIOpenEggEnter mOpenEggEnter;
    public LuckButton luckButton;

    private EnterEquipType enterType;
    /// <summary>
    /// The id is stored before ShowPanel so any refresh the panel triggers already sees it.
    /// enterType decides whether closing resumes the game.
    /// </summary>
    public static void Show(int id, int depth = 0,EnterEquipType _type = EnterEquipType.normal)
    {
        equipId = id;
        UIManager.instance.ShowPanel(Name,depth);
        MusicManager.instance.PlayEquipOpen();
        instance.enterType = _type;
        instance.ShowPage();
    }

    void ShowPage()
    {
        mQuickPayAnnotate.needShowCurrency = true;
    }
	
    void Awake()
    {
        instance = this;
        // Item count and level events redraw the page while the panel exists, and OnDestroy
        // removes the same pair of handlers.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent",OnItemLevelChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemLevelChange);
    }

    public void OnItemLevelChange(object sender, GameEvent evt)
    {
        // An upgrade spawns the particle prefab under particlePos before the redraw.
        NGUITools.AddChild(this.particlePos, this.UpgradeParticle);
        RefreshPage();
    }

	void OnEnable () {
        RefreshPage();
	}

    void Update()
    {
        SlideMonitor();
    }

	public void OnItemCountChange(object sender, GameEvent evt)
	{
		RefreshPage();
	}

    void SlideMonitor()
    {
        // While another panel is on top, input is ignored and lockPos is set, so the first frame
        // back on top starts a fresh swipe.
        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            this.lockPos = true;
        }
        else
        {
            if(Input.GetKeyDown(KeyCode.A))
            {
                OnPreClick();
            }
            else if(Input.GetKeyDown(KeyCode.D))
            {
                OnNextClick();
            }
            int iCount = Input.touchCount;
            // With no fingers down, or on the first frame after regaining the top, the start point
            // is reset and the swipe is armed. Two or more fingers do nothing.
            if (iCount == 0 || this.lockPos)
            {
                this.touchStart = Vector2.zero;
                this.swipeArmed = true;
                this.lockPos = false;
            }
            else if (iCount == 1 && this.swipeArmed)
            {
                Touch touch = Input.GetTouch(0);
                // The first frame of a one-finger touch only records touchStart; later frames
                // measure from it.
                if (this.touchStart != Vector2.zero)
                {
                    Vector2 touchPos = touch.position;
                    // Cosine between the move direction and up. For example, a drag of (30, 10)
                    // normalises to about (0.95, 0.32), giving a cosine of 0.32, which is inside
                    // ±0.6 and so counts as horizontal.
                    float cosine = Vector2.Dot(this.mouseUp, (touchPos - this.touchStart).normalized);
                    if (cosine > -this.angleValue && cosine < this.angleValue)
                    {

                        // A leftward drag of at least 20 pixels goes to the next equipment and a
                        // rightward one to the previous. After either, swipeArmed stays false
                        // until all fingers lift.
                        if ((this.touchStart.x - touchPos.x) >= this.length)
                        {
                            
                            OnNextClick();
                            this.swipeArmed = false;
                            return;
                        }
                        if ((touchPos.x - this.touchStart.x) >= this.length)
                        {
                            OnPreClick();
                            this.swipeArmed = false;
                        }
                    }
                }
                else
                {
                    this.touchStart = touch.position;
                }
            }
           
        }
    }

    private void RefreshPage()
    {
        // Order matters: equip and equipItem must be reloaded for the current id before the
        // attribute, information and model steps read them.
        equipManager= EquipmentManager.instance;
        this.equip = equipManager.GetEquipConfig(equipId);
        this.equipItem = ItemManager.instance.GetItem(equipId);
        RefreshAttribute();
        RefreshEquipInformation();
        CreateModel();

        if (mOpenEggEnter != null)
        {
            // The egg entry opens in equipment mode for this id, with fragment id -1, fragment
            // count 0 and once-only set.
            mOpenEggEnter.Init(equipId, -1, 0, true, OpenEggFrom.Equip);
        }
    }

    public void CreateModel()
    {

        if (equipId != lastModelId)
        {
            // The old model is destroyed before the new one is parented under equipmentPos and
            // reset to the anchor's origin, unit scale and identity rotation.
            if (this.equipModel != null)
            {
                Destroy(this.equipModel);
            }
            this.equipModel = equipManager.GetEquipModel(equipId);
            this.equipModel.transform.parent = this.equipmentPos;
            this.equipModel.transform.localPosition = Vector3.zero;
            this.equipModel.transform.localScale = Vector3.one;
            this.equipModel.transform.localRotation = Quaternion.identity;
            lastModelId = equipId;
        }        
       
    }
    
    private void RefreshAttribute()
    {
        // All three groups are hidden first so only the chosen one stays visible.
        buyAttribute.SetActive(false);
        maxAttaribute.SetActive(false);
        normalAttribute.SetActive(false);

        skillName.text = this.equip.skillName;

        if (mOpenEggEnter != null)
        {
            // The egg entry is offered only while the equipment is not owned.
            mOpenEggEnter.gameObject.SetActive(equipItem.Count <= 0);
        }
        
        if (equipItem.Count <= 0)
        {
            buyAttribute.SetActive(true);
            InitBuyAttribute();
        }
        else 
        {
            // Owned equipment has nothing to buy, so the luck button is closed.
            luckButton.Close();
            if (equipItem.Level >= EquipmentManager.instance.EquipMaxLeve)
            {
                maxAttaribute.SetActive(true);
                InitMaxAttribute();
            }
            else 
            {
                normalAttribute.SetActive(true);
                InitNormalAttribute();
            }
        }
    }
	public void RefreshEquipInformation(){
		qualitySprite.spriteName = equipManager.GetQualitySpriteName(equipItem.quality);
		qualitySprite.MakePixelPerfect();
		nameLabel.text = equipItem.name;
	}
    
    private void InitBuyAttribute()
    {
        descriptionLabel.text = equipItem.description;

        PayPrice price = PayTools.GetPrice(equip.priceID);
        buyPrice.Refresh(price);
        luckButton.Close();
        // The luck button is closed, then rebuilt for this equipment's item with no result
        // callback.
        luckButton.RefreshBtn(null,equip.itemID);
    }
    private void InitMaxAttribute()
    {
        // At max level only the current cooldown and damage are shown.
        maxCd.text = equip.GetLevelCd(equipItem.Level) + "秒";
        maxDamage.text = equip.GetLevelDamage(equipItem.Level) + "";
    }
    private void InitNormalAttribute()
    {
        // Current and next level are shown side by side. For example, at level 3 the stars,
        // cooldown and damage are shown for levels 3 and 4, and the upgrade price is taken for
        // level 3.
        int nowLevel = equipItem.Level;
        nowStars.UpdateStars(nowLevel);
        nextStars.UpdateStars(nowLevel + 1);
        nowCd.text = equip.GetLevelCd(nowLevel) + "秒";
        nextCd.text = equip.GetLevelCd(nowLevel + 1) + "秒";
        nowDemage.text = equip.GetLevelDamage(nowLevel) + "";
        nextDamage.text = equip.GetLevelDamage(nowLevel + 1) + "";
        
        int priceId = equip.GetLevelUpgradePrice(nowLevel);
        PayPrice price = PayTools.GetPrice(priceId);
        upgradePriceItem.Refresh(price);

        maxBtnLabel.text = ButtonText.OneKeyUpgradeEquipMent;
        upgradeLabel.text = ButtonText.PushUpgrade;

        int quickBuyPriceId = equip.oneKeyPriceID;
        PayConfigItem curConfig = PayConfigManager.getPayConfig(quickBuyPriceId);
        mQuickPayAnnotate.BindData(curConfig);
        
        // On the iTunes channel the quick-pay note is shown and the single-step upgrade group is
        // hidden.
        if (GameDataManager.getCurrentChannel() == GameChannel.UNTIL_CHANNEL_PLATFORM_iTunes)
        {
            mQuickPayAnnotate.gameObject.SetActive(true);
            upgradeGroup.SetActive(false);
        }
    }

    public void OpenSkillDes()
    {
        TipUI.Show(equip.skillName, equip.skillDescription, null);
    }
    
	public void OnClose()
	{

        // The game is resumed only when this panel was opened from a running game and the game-run
        // panel still exists.
        if (UIManager.instance.GetPanel("GameRunPanel") != null && enterType == EnterEquipType.gamerun)
        {
            LTUIInterface.instance.ResumeGame();
        }
        UIManager.instance.HidePanel(Name);
	}

    public void OnBuyEquipment()
    {
        PayTools.BuyItem(equip.itemID, equip.priceID, 1,PayPos.EquipUI);
        RefreshPage();
    }

    public void OnUpgradeEquip()
    {
        // The price is taken for the current level, and the target level is one above it.
        int priceId = equip.GetLevelUpgradePrice(equipItem.Level);
        PayTools.UpgradeItem(equipId, priceId, equipItem.Level+1,PayPos.EquipUI);
    }

    public void OnNextClick()
    {
        Debug.Log("OnnextClick");
        // Ids wrap around: after the last equipment (EQUIP_ITEM_ID + EquipCount - 1) comes
        // EQUIP_ITEM_ID. For example, with 5 equipments the id after EQUIP_ITEM_ID + 4 is
        // EQUIP_ITEM_ID.
        if (equipId < EquipmentManager.EQUIP_ITEM_ID + equipManager.EquipCount - 1)
        {            
            equipId ++;
        }
        else
        {
            equipId = EquipmentManager.EQUIP_ITEM_ID;
        }
        MusicManager.instance.StopUIMusic();
        // The select sound index is the id's offset from Item_Equip_0.
        MusicManager.instance.PlayEquipSelect(equipId - (int)ItemID.Item_Equip_0);
        RefreshPage();
    }

    public void OnPreClick()
    {
        // Mirror of OnNextClick: from the first id it wraps to the last.
        if (equipId > EquipmentManager.EQUIP_ITEM_ID)
        {
            equipId--;
        }
        else
        {
            equipId = EquipmentManager.EQUIP_ITEM_ID + equipManager.EquipCount - 1;
        }
        MusicManager.instance.StopUIMusic();
        MusicManager.instance.PlayEquipSelect(equipId - (int)ItemID.Item_Equip_0);
        RefreshPage();

    }

    public void OnUpgradeMax()
    {
        // Upgrades straight to EquipMaxLeve at the one-key price.
        PayTools.UpgradeMaxItem(equipId, equip.oneKeyPriceID,equipManager.EquipMaxLeve,PayPos.EquipUI);
        RefreshPage();
    }
}
