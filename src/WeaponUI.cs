/*
 * Shows one weapon's upgrade page, keyed by the static weaponId. Show sets the id, opens the panel
 * and starts the egg entry. OnEnable, which the next and previous buttons also call, reloads
 * configs in RefreshPage, then builds the current and next level gun models and the driver model.
 * RefreshAttribute enables exactly one of the max, evolve or normal panels. Upgrade events redraw
 * the page and set a new progress target, and Update eases the slider toward it.
 */
using System;
using UnityEngine;
using GameUtil;

public class WeaponUI : MonoBehaviour
{
    public const string Name = "WeaponPanel";
    public Transform equipmentPos;
    public GameObject normalAttribute;
    public GameObject maxAttaribute;
    public GameObject evoAttribute;
    /// <summary>
    /// Set by Show; any value other than Normal makes OnClose resume the game and push the weapon
    /// level back to it.
    /// </summary>
    private EnterWeaponFrom enterFrom;

    //质变相关
    public GameObject modelShow;
    public GameObject modelHide;
    /// <summary>
    /// True after OnEnable so RefreshAttribute sets the slider directly instead of animating;
    /// cleared there after one use.
    /// </summary>
    public bool isFirstIn = true;

    public UILabel nameLabel;
    public UISlider levelSlider;
    public UILabel levelProcessLabel;
    public PriceItem upgradePriceItem;

    public float sliderPercent = 0.5f;
    //upgrade
   public  UILabel nowLevel;
   public UI_SpriteLabel nowLevelLabel;
   public Hearts nowStar;

   public UILabel nextLevel;
   public UI_SpriteLabel nextLevelLabel;
   public Hearts nextStar;

   public UILabel nowDemage;
   public UILabel nextDamage;

   public UISprite nowQuality;
   public UISprite nextQuality;

   public Transform nowGun;
   public Transform nextGun;

    //Max upgrade
    public UILabel maxBtnLabel;
    public UILabel maxLevel;
    public UILabel maxDamage;

    //Evolute
    public UILabel evoDesLabel;
    public PriceItem evoPriceItem;
    public UIPayLabel oneKeyPrice;
   

    public UIOpenEggEnter mOpenEggEnter;

    /// <summary>
    /// Cached by RefreshPage for the current weaponId and stale until it runs again.
    /// </summary>
    private Item equipItem;
    private EquipmentManager equipManager;
    private UIWeaponManager weaponManager;
    private UIWeaponConfig weapon;
    private UIWeaponLevelConfig levelConfig;

    public static WeaponUI instance;
    public LuckButton luckButton;

    public Transform gunPos1;
    public Transform gunPos2;

    private GameObject driverModel;
    private WeaponDriver weaponDriver;

    /// <summary>
    /// Static, so the chosen weapon persists between openings; 1100 is also the lowest id the next
    /// and previous buttons wrap over.
    /// </summary>
    private static int weaponId = 1100;

    /// <summary>
    /// instance is assigned in Awake, so the panel must have awakened before ShowPage runs;
    /// enterFrom is set last, after the egg entry is initialised.
    /// </summary>
    public static void Show(int id,EnterWeaponFrom _from = EnterWeaponFrom.Normal,int depth = 0)
    {
        weaponId = id;
        UIManager.instance.ShowPanel(Name,depth);
        MusicManager.instance.PlayWeaponOpen();
        instance.ShowPage();
        instance.enterFrom = _from;
    }

    private void ShowPage()
    {
        mOpenEggEnter.Init(weaponId,-1,0,true,OpenEggFrom.weapon);
    }

    private void Awake()
    {
        // Both listeners stay registered until OnDestroy, not just while enabled, so they also
        // fire while the panel is hidden.
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnDriverUpgrade);
        GameEventDispatcher.addListener("OnEquipmentUpgradeEvent", OnUpgradeCountAdd);
    }

    private void OnEnable()
    {
        // Set before RefreshPage so the slider jumps to the stored count; RefreshPage must run
        // before CreateWeapons and CreateDriver, which read the equipItem and weaponManager it
        // caches.
        isFirstIn = true;
        RefreshPage();
        CreateWeapons();
        CreateDriver();
    }

    private void Update()
    {
        if (levelSlider.value != sliderPercent)
        {
            levelSlider.value = Mathf.Lerp(levelSlider.value, sliderPercent, Time.deltaTime * 5);

            // The difference is signed, so a slider above its target snaps at once. Example: after
            // a level fills, target 1 is reached at 0.95, then p / s gives the real count, such as
            // 0 / 10 = 0, so the bar restarts from empty.
            if ((sliderPercent - levelSlider.value) <= 0.05f)
            {
                float s = levelConfig.upgradeCount;
                int p = weaponManager.GetUpgradeCount(weaponId);
                levelProcessLabel.text =p + "/" + s;
                levelSlider.value = p / s;
                sliderPercent = p / s;
            }
        }
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnDriverUpgrade);
        GameEventDispatcher.removeListener("OnEquipmentUpgradeEvent", OnUpgradeCountAdd);
    }

    /// <summary>
    /// Not filtered by weapon id: any item upgrade redraws the shown weapon and plays the driver's
    /// upgrade animation.
    /// </summary>
    private void OnDriverUpgrade(System.Object sender, GameEvent evt)
    {
        RefreshPage();
        weaponDriver.PlayUpgrade();
        ShowSliderAni();
    }

    private void OnUpgradeCountAdd(System.Object sender, GameEvent evt)
    {
        OnEquipmentUpgradeEvent message = (OnEquipmentUpgradeEvent)evt;
        if (message.EquipId == weaponId)
        {
            RefreshPage();
        }
        // Runs even for other weapons' events, but reads the count of the shown weapon.
        ShowSliderAni();
    }

    private void CreateDriver()
    {
        // The previous driver is destroyed first so only one exists under equipmentPos.
        if (driverModel != null)
        {
            Destroy(driverModel);
        }
        driverModel = weaponManager.GetWeaponDriverModel(null);
        driverModel.transform.parent = equipmentPos;
        NGUITools.SetChildLayer(driverModel.transform, 20);
        driverModel.transform.localPosition = Vector3.zero;
        driverModel.transform.localScale = Vector3.one * 1870f;
        driverModel.transform.localRotation = Quaternion.identity;
        weaponDriver = driverModel.GetComponent<WeaponDriver>();

        // The animation follows the current weaponId, so CreateDriver has to run again after any
        // change of weaponId.
        weaponDriver.PlayAni(weaponId);
    }

    public void CreateWeapons()
    {
        // CreateWeaponModel returns null when the model has no Animator; such a model has nothing
        // to stop.
        Animator animator = CreateWeaponModel(equipItem.Level, gunPos1);
        if (animator != null) animator.enabled = false;
        animator = CreateWeaponModel(equipItem.Level + 1, gunPos2);
        if (animator != null) animator.enabled = false;
    }

    private void RefreshPage()
    {
        // Everything below reads these caches, so this must run first after weaponId changes;
        // levelConfig follows the weapon's current level.
        equipManager = EquipmentManager.instance;
        weaponManager = UIWeaponManager.instance;
        weapon = weaponManager.GetWeaponConfig(weaponId);
        levelConfig = weapon.GetLevelConfig(weaponManager.GetWeaponLevel(weaponId));
        equipItem = ItemManager.instance.GetItem(weaponId);
        Debug.Log("Level is " + equipItem.Level);
        RefreshAttribute();
        RefreshEquipInformation();
        ShowOneKeyPrice();
    }

    public void OnMaxWeaponClick()
    {
    }

    /// <summary>
    /// 创建武器模型
    /// </summary>
    public Animator CreateWeaponModel(int level,Transform parentPos)
    {
        GameObject model = weaponManager.GetLevelModel(level);
        // Existing children are deleted first, so each call replaces the model at this position.
        parentPos.DeleteAllChild();
        model.transform.parent = parentPos;
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = Vector3.one;
        model.transform.localRotation = Quaternion.identity;
        if (model.GetComponent<Animator>() != null)
            return model.GetComponent<Animator>();
        return null;
    }

    private void RefreshAttribute()
    {
        // All three attribute panels are hidden first and exactly one is re-enabled below.
        maxAttaribute.SetActive(false);
        normalAttribute.SetActive(false);
        evoAttribute.SetActive(false);
        mOpenEggEnter.gameObject.SetActive(weaponManager.GetCanEvolve(weaponId));
        int level = weaponManager.GetWeaponLevel(weaponId);
        int evoLevel = weaponManager.GetEvoLevel(weaponId);

        float count = levelConfig.upgradeCount;
        int uCount = weaponManager.GetUpgradeCount(weaponId);
        // Example: 4 of 10 upgrades gives the label 4/10 and the value 0.4.
        if (isFirstIn)
        {
            levelProcessLabel.text = uCount + "/" + count ;
            levelSlider.value = uCount / count ;
            sliderPercent = uCount / count;
            isFirstIn = false;
        }

        nowQuality.spriteName = weaponManager.GetQualitySprite(levelConfig.quality);
        nowQuality.MakePixelPerfect();

        // The next quality is that of the first level past the current evolve stage's cap; if no
        // such config exists, the sprite keeps its previous name.
        int maxEvoLevel = weaponManager.GetWeaponMaxLevel(evoLevel) + 1;
        UIWeaponLevelConfig nextConfig = weaponManager.GetLevelConfig(weaponId, maxEvoLevel);
        if (nextConfig != null)
        {
            nextQuality.spriteName = weaponManager.GetQualitySprite(nextConfig.quality);
        }
        nextQuality.MakePixelPerfect();

        // Checked from the highest cap down: the stage-3 cap shows the max panel, the current
        // stage's cap shows the evolve panel, and anything lower shows the normal panel.
        if (level >= weaponManager.GetWeaponMaxLevel(3))
        {
            maxAttaribute.SetActive(true);
            InitMaxAttribute();
        }
        else
        if (level >= weaponManager.GetWeaponMaxLevel(evoLevel))
        {
            evoAttribute.SetActive(true);
            InitEvoAttribute();
        }
        else
        {
            normalAttribute.SetActive(true);
            InitNormalAttribute();
        }

//质变相关
if(evoLevel >= weaponManager.GetWeaponMaxEvoLevel())
{
    // At the top evolve stage modelHide replaces modelShow and the luck button closes.
    modelShow.SetActive(false);
    modelHide.SetActive(true);
        luckButton.Close();
}else{
        modelShow.SetActive(true);
    modelHide.SetActive(false);
    // Below the top stage, the luck button is offered only at level 1 or lower, reporting its
    // outcome to ShowLuckResult.
    if(level<=1)
    {
        luckButton.RefreshBtn(ShowLuckResult,weaponId);
    }else{
        luckButton.Close();
    }
}
    }

    private void ShowLuckResult(bool success)
    {
        // A successful luck attempt hides the one-key price; a failed one shows it again.
        if (success)
        {
            oneKeyPrice.gameObject.SetActive(false);
        }
        else
        {
            oneKeyPrice.gameObject.SetActive(true);
        }
    }

    private void ShowOneKeyPrice()
    {
        Debug.Log("ShowOneKeyPrice");
        oneKeyPrice.needShowCurrency = true;
        // The price id depends on the current evolve level, so the shown price changes after each
        // evolve.
        int priceId = UIWeaponManager.instance.GetWeaponOneKeyEvoPrice(weaponId, weaponManager.GetEvoLevel(weaponId));
        PayConfigItem payConfig = PayConfigManager.getPayConfig(priceId);
        oneKeyPrice.BindData(payConfig);
    }
    
    public void RefreshEquipInformation()
    {
        nameLabel.text = equipItem.name;
    }

    public void ShowSliderAni()
    {
        float upCount = weaponManager.GetUpgradeCount(weaponId);
        sliderPercent = upCount / levelConfig.upgradeCount;
        Debug.Log("sliderPercent  " + sliderPercent);
        // A zero count after an upgrade is drawn as a full bar first; Update then snaps it to the
        // real 0 once within 0.05.
        if (sliderPercent == 0)
        {
            sliderPercent = 1;
        }
    }

    private void InitMaxAttribute()
    {
        maxLevel.text = equipItem.Level + "";
        maxDamage.text = weaponManager.GetLevelDamage(weaponId, weaponManager.GetWeaponLevel(weaponId)) + "";
       
    }

    private void InitNormalAttribute()
    {
        int level = weaponManager.GetWeaponLevel(weaponId);

        // Stars compare starCount with starCount + 1, e.g. 2 → 3, while damage compares level with
        // level + 1.
        nowLevelLabel.mText = levelConfig.starCount+"";
        nowLevelLabel.CreateLabel();
        nowStar.UpdateStars(levelConfig.starCount);

        maxBtnLabel.text = ButtonText.OneKeyUpgradeWeapon;
        
        nextLevelLabel.mText = (levelConfig.starCount + 1) + "";
        nextLevelLabel.CreateLabel();
        nextStar.UpdateStars(levelConfig.starCount + 1);
        
        nowDemage.text = weaponManager.GetLevelDamage(weaponId, level) + "";
        nextDamage.text = weaponManager.GetLevelDamage(weaponId, level + 1) + "";

        // The upgrade cost comes from an item tied to this weapon's current level, wrapped as a
        // PayPrice.
        Item item = weaponManager.GetLevelUpgradeItem(weaponId,level);
        PayPrice price = new PayPrice(item);
        upgradePriceItem.Refresh(price);
    }

    private void InitEvoAttribute()
    {
        int evoLevel = weaponManager.GetEvoLevel(weaponId);
        int evoPriceId = weaponManager.GetWeaponEvoPriceId(weaponId, evoLevel);
        PayPrice price = PayTools.GetPrice(evoPriceId);
        evoPriceItem.Refresh(price);
        evoDesLabel.text = weaponManager.GetWeaponConfig(weaponId).weaponDes;
    }

    public void OnClose()
    {
         // Only a non-Normal entry, that is None, resumes the game and pushes the equipment weapon
         // level to the running game UI before hiding.
         if (enterFrom != EnterWeaponFrom.Normal)
        {
            LTUIInterface.instance.ResumeGame();
            GameRunUI.instance.UpdateWeaponLevel();
            LTUIInterface.instance.mInf.UpGradeWeapon(EquipmentManager.instance.GetWeaponLevel());
        }
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnUpgradeEquip()
    {
        // The purchase is delegated; unlike OnKeyEvoWeapon, this does not refresh the page itself.
        UIWeaponManager.instance.OnBuyUpgradeCount(weaponId, PayPos.Upgrade_Weapon);
    }

    public void OnEvoWeapon()
    {
        UIWeaponManager.instance.OnBuyEvoLevel(weaponId, PayPos.Upgrade_Weapon);
    }

    public void OnKeyEvoWeapon()
    {
        // Logs the purchase intent first, then buys and refreshes at once so the new evolve level
        // is shown.
        LogSender.SaveIntentPayInfo(PayReason.Unlock_Weapon, weaponId, weaponManager.GetWeaponMaxEvoLevel(), -1, PayPos.Upgrade_Weapon);
        weaponManager.OnBuyOneKeyEvole(weaponId);
        RefreshPage();
    }

    /// <summary>
    /// Weapon ids are treated as a contiguous range starting at 1100, with EquipCount entries.
    /// Stepping past either end wraps around. For example, with 5 equips: 1104 → 1100. The new
    /// weapon is shown as on opening: page, progress, gun models, driver and egg button.
    /// </summary>
    public void OnNextClick()
    { 
        if(weaponId >= (1100 + equipManager.EquipCount-1))
        {
            weaponId = 1100;
        }else
        {
            weaponId++;
        }
        OnEnable();
        ShowPage();
    }
    
    public void OnPreClick()
    {
        // Stepping below 1100 wraps to the last id, e.g. with 5 equips 1100 → 1104.
        if (weaponId <= 1100)
        {
            weaponId = 1100 + equipManager.EquipCount - 1;
        }else
        {
            weaponId--;
        }
        // OnEnable is called directly to rebuild the page as if reopened, then ShowPage
        // reinitialises the egg entry.
        OnEnable();
        ShowPage();
    }

    //升级到满级
    public void OnUpgradeMax()
    {
        LogSender.SaveIntentPayInfo(PayReason.Unlock_level, weaponId, 3, -1, PayPos.Upgrade_Weapon);
        // The max upgrade is priced with the one-key evolve price for the current evolve level.
        int price = UIWeaponManager.instance.GetWeaponOneKeyEvoPrice(weaponId,weaponManager.GetEvoLevel(weaponId));
        PayTools.UpgradeMaxLevel(weaponId, equipManager.EquipMaxLeve, price);
        RefreshPage();
    }
}
