/*
 * Shows one purchase or upgrade offer described by pushMessage. ShowPushItemUI drops the previous
 * models and resolves the offered item. It builds a role, card, equipment, weapon or role-property
 * model by push type, then RefreshPrice and RefreshBtnAndLabel set up the price and the button.
 * OnPushBuyClick sends the purchase to payment, upgrade or currency code by the same type. From
 * Awake to OnDestroy the panel listens to four game events and updates its button, labels or model
 * after an upgrade, unlock, degree purchase or property upgrade. Init supplies the pay position
 * passed to payment and logging calls.
 */
using UnityEngine;

public class UI_CommonPushPanel : MonoBehaviour
{
    private int roleId;//选择的角色
    /// <summary>
    /// Copied from itemIdOrDegree: an item id for most offers, a property id for role-property
    /// offers, and a level id matched against degree purchase events.
    /// </summary>
    private int pushItemId;
    /// <summary>
    /// Loaded only when pushItemId is 100 or more. Otherwise it keeps the item from an earlier
    /// show.
    /// </summary>
    private Item pushItem;
    public PushMessage pushMessage;
    public Transform rolePos;
    public Transform cardPos;
    public Transform weaponPos;
    private GameObject pushModel;
    private WeaponDriver weaponDriver;
    private RolePropertyPrefab rpp;
    private PushCardUI cardModel;
    public UILabel PushDesLabel;
    public PriceItem pushPrce;
    /// <summary>
    /// Cached by RefreshPrice and read by OnPushBuyClick. -1 means the price comes from the role
    /// property.
    /// </summary>
    private int pushPricericeId;
    public UILabel priceNum;
    public UISprite priceIcon;
    public UILabel btnLabel;
    public GameObject upgradeRoleTipLabel;
    public static UI_CommonPushPanel instance;
    public GameObject buyButton;

    //升级武器资源
    public GameObject weaponQuality;
    public UISprite nowQuality;
    public UISprite nextQuality;
    public UILabel upgradeEquipLabel;

    private GameObject propertyUpgradeEffect;

    private PayPos mPagePos;

    public TweenPosition buyTP;

    private GameObject propertyRoleModel;//角色升级属性是显示的角色

    public void Init(PayPos pos)
    {
        mPagePos = pos;
    }

    public void ShowPushItemUI()
    {
        // Destroying the old models first keeps repeated shows from stacking models in the panel.
        if (pushModel != null)
        {
            GameObject.Destroy(pushModel);
        }
        if (propertyRoleModel != null)
        {
            GameObject.Destroy(propertyRoleModel);
        }
        if (pushMessage == null)
        {
            return;
        }
        pushItemId = pushMessage.itemIdOrDegree;
        roleId = GameDataManager.getCurrentRoleId();
        // Ids below 100, such as property ids, are not looked up as items.
        if (pushItemId >= 100)
        {
            pushItem = ItemManager.instance.GetItem(pushItemId);
        }
        switch (pushMessage.pushType)
        {
            case PushType.buyRole:
            case PushType.upgradeRole:
                CreateRoleModel();
                break;
            case PushType.buyEquipment:
            case PushType.upgradeEquipment:
                CreateEquipModel();
                break;
            case PushType.upgradeWeapon:
                CreateWeaponModel();
                break;
            case PushType.levelDgeree:
            case PushType.vipUpgrade:
                CreateCardModel();
                break;
            case PushType.roleProperty:
                CreateRolePropertyModel();
                break;
        }
        // RefreshPrice caches pushPricericeId, which the buy click uses later.
        RefreshPrice();
        RefreshBtnAndLabel();
    }

    void RefreshBtnAndLabel()
    {
        // Every optional element is reset to its default first, so each case below only turns on
        // what it needs.
        buyButton.SetActive(true);
        upgradeRoleTipLabel.SetActive(false);
        PushDesLabel.text = pushMessage.positionDes;
        upgradeEquipLabel.gameObject.SetActive(false);
        weaponQuality.SetActive(false);

        // Restarts the button tween from its start on every refresh.
        buyTP.ResetToBeginning();
        buyTP.PlayForward();

        if (GameDataManager.getCurrentChannel() == GameChannel.Test1142)
        {
            buyButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        switch (pushMessage.pushType)
        {
            case PushType.buyRole:
            case PushType.buyEquipment:
                btnLabel.text = "购买";
                break;
            case PushType.levelDgeree:
                // A bought degree is not sold again.
                buyButton.SetActive(!ModelLevelManager.instance.IsDegreeBought(pushItemId));
                btnLabel.text = "购买"; 
                break;
            case PushType.upgradeRole:
                // Below the role's max level the upgrade tip shows. At max level the button is
                // hidden.
                if (pushItem.Level < RoleManager.instance.GetRoleMaxLevel())
                {
                    upgradeRoleTipLabel.SetActive(true);
                    btnLabel.text = ButtonText.PushUpgrade;
                }
                else
                {
                    buyButton.SetActive(false);
                }
                break;  
            case PushType.upgradeEquipment:
                // At the equipment's max level the upgrade button is hidden instead of offered.
                if (pushItem.Level < EquipmentManager.instance.EquipMaxLeve)
                {
                    upgradeEquipLabel.gameObject.SetActive(true);
                    upgradeEquipLabel.text = "威力+" + EquipmentManager.instance.GetEquipConfig(pushItemId).GetDemageAdd(pushItem.Level);
                    btnLabel.text = ButtonText.PushUpgrade;
                }
                else
                {
                    buyButton.SetActive(false);
                }
                break;
            case PushType.upgradeWeapon:
                if (!UIWeaponManager.instance.IsCurWeaponMaxEvoLevel())
                {
                    weaponQuality.SetActive(true);
                    // Level - 1 and Level pick the current and next quality sprites.
                    nowQuality.spriteName = UIWeaponManager.instance.GetQualitySprite(pushItem.Level - 1);
                    nextQuality.spriteName = UIWeaponManager.instance.GetQualitySprite(pushItem.Level);
                }
                else
                {
                    buyButton.SetActive(false);
                }
                btnLabel.text = ButtonText.PushUpgrade;
                break;
            case PushType.vipUpgrade:
                btnLabel.text = ButtonText.PushUpgrade;
                break;
            case PushType.roleProperty:
                btnLabel.text = "升级属性";
                break;
        }
    }
    public void RefreshPrice()
    {
        pushPricericeId = GetPriceID();
        // Degree and VIP offers hide the price widget, but the price id is still cached for the
        // click.
        if (pushMessage.pushType == PushType.levelDgeree || pushMessage.pushType == PushType.vipUpgrade)
        {
            pushPrce.gameObject.SetActive(false);
        }
        else
        {
            pushPrce.gameObject.SetActive(true);
        }
        // Only role-property offers give -1. Their price is read from the property's price item,
        // and that item's count is shown.
        if (pushPricericeId > -1)
        {
          
            PayPrice pp = PayTools.GetPrice(pushPricericeId);
            pushPrce.Refresh(pp);
        }
        else
        {
            RoleProperty rp;
            rp = RolePropertyManager.instance.GetRoleProperty(roleId).GetRoleProperty(pushItemId);
            Item item = rp.GetPriceItem();
            int price = rp.upgradeCount;
            priceNum.text = "" + item.Count;
            priceIcon.spriteName = item.spriteName;
        }
    }
    public int GetPriceID()
    {
        // Maps each push type to a price config id. Any type not listed gives 0.
        switch (pushMessage.pushType)
        {
            case PushType.buyRole:
                return RoleManager.instance.getRoleAttr(pushItemId).unlockPayConfigId;
            case PushType.upgradeRole:
                return RoleManager.instance.getRoleLevelAttr(pushItemId, pushItem.Level).upgradePayConfigId;
            case PushType.buyEquipment:
                return EquipmentManager.instance.GetEquipConfig(pushItemId).priceID;
            case PushType.upgradeEquipment:
                return EquipmentManager.instance.GetEquipConfig(pushItemId).GetLevelUpgradePrice(pushItem.Level);
            case PushType.upgradeWeapon:
                return UIWeaponManager.instance.GetWeaponOneKeyEvoPrice(pushItem.itemId, pushItem.Level);
            case PushType.vipUpgrade:
                return VipManager.instance.GetVipUpgradePrice();
            case PushType.levelDgeree:
                return pushMessage.priceId;
            case PushType.roleProperty:
                return -1;
        }
        return 0;
    }
    void CreateRoleModel()
    {
        // For item 101 as a buyRole offer, a card is shown in place of the role model. The price
        // id is written into the message first so the card built from it has that id.
        if (pushItemId == 101 && pushMessage.pushType == PushType.buyRole)
        {
            pushMessage.priceId = GetPriceID();
            CreateCardModel();
        }
        else
        {
            pushModel = RoleManager.instance.getRoleModel(pushMessage.itemIdOrDegree);
            pushModel.transform.parent = rolePos;
            pushModel.transform.localPosition = Vector3.zero;
            pushModel.transform.localRotation = Quaternion.identity;
            pushModel.transform.localScale = Vector3.one;
            // Puts the model and its children on layer 20, like the other models in this panel.
            NGUITools.SetChildLayer(pushModel.transform, 20);
            UIAnimatorControl uac = pushModel.AddComponent<UIAnimatorControl>();
            // The role index is the item id minus 100, so 102 plays index 2.
            uac.PlaySelect(pushItemId - 100, true, true);
        }
    }
    void CreateCardModel()
    {
        pushModel = NGUITools.AddChild(cardPos.gameObject, ModelLevelManager.instance.GetCardPrefab());
        NGUITools.SetChildLayer(pushModel.transform, 20);
        cardModel = pushModel.GetComponent<PushCardUI>();
        cardModel.RefreshCard(pushMessage);
    }
    public void CreateEquipModel()
    {
        pushModel = EquipmentManager.instance.GetEquipModel(pushItemId, cardPos);
    }
    public void CreateWeaponModel()
    {
        pushModel = UIWeaponManager.instance.GetWeaponDriverModel(weaponPos);
        weaponDriver = pushModel.GetComponent<WeaponDriver>();
        weaponDriver.PlayAni(pushItemId);
    }
    public void CreateRolePropertyModel()
    {
        pushModel = RolePropertyManager.instance.GetRolePropertyPrefab(cardPos);
        rpp = pushModel.GetComponent<RolePropertyPrefab>();
        rpp.propertyId = pushMessage.itemIdOrDegree;
        rpp.Init(GameDataManager.getCurrentRoleId(), rpp.propertyId, mPagePos);

        propertyRoleModel = RoleManager.instance.getRoleModel(GameDataManager.getCurrentRoleId());
        propertyRoleModel.transform.parent = rolePos;
        propertyRoleModel.transform.localPosition = Vector3.zero;
        propertyRoleModel.transform.localRotation = Quaternion.identity;
        propertyRoleModel.transform.localScale = Vector3.one;
        NGUITools.SetChildLayer(propertyRoleModel.transform, 20);

        VipManager.instance.PlayUISelect(propertyRoleModel);
    }
    public void CreateRolePropertyEffect()
    {
        // The effect is created once and reused. It is skipped while RolePropertyPanel is open and
        // active.
        if (propertyUpgradeEffect == null)
        {
            GameObject rolePanel = UIManager.instance.GetPanel("RolePropertyPanel");
            if (rolePanel != null && rolePanel.activeSelf)
            {
                return;
            }
            propertyUpgradeEffect = NGUITools.AddChild(rolePos.gameObject, ModelLevelManager.instance.GetRolePropertyEffect());
        }
    }
    public void OnPushBuyClick()
    {
        switch (pushMessage.pushType)
        {
            case PushType.buyRole:
            case PushType.buyEquipment:
                PayTools.BuyItem(pushItemId, pushPricericeId, 1, mPagePos);
                break;
            case PushType.upgradeRole:
            case PushType.upgradeEquipment:
                // Upgrades from here stop at level 5. Below that, the target level is the current
                // level + 1.
                if (pushItem.Level >= 5)
                {
                    UIManager.instance.showAlertTip("已满级");
                    return;
                }
                else
                {
                    PayTools.UpgradeItem(pushItemId, pushPricericeId, pushItem.Level + 1, mPagePos);
                }
                break;
            case PushType.upgradeWeapon:
                // Records the purchase intent before the one-key evolve starts.
                LogSender.SaveIntentPayInfo(PayReason.ONEKEY, pushItemId, UIWeaponManager.instance.GetWeaponMaxEvoLevel(),-1,mPagePos);
                UIWeaponManager.instance.OnBuyOneKeyEvole(pushItemId);
                break;
            case PushType.vipUpgrade:
                if (!VipManager.instance.hasNextLevel())
                {
                    UIManager.instance.showAlertTip("已满级");
                    return;
                }
                LogSender.SaveIntentPayInfo(PayReason.VIPUPGRADE,pushItemId, pushItem.Level + 1,-1,mPagePos);
                VipManager.instance.OnUpgradeVip();
                break;
            case PushType.levelDgeree:
                // A degree that is already bought does nothing.
                if (ModelLevelManager.instance.IsDegreeBought(pushItemId))
                    return;
                LogSender.SaveIntentPayInfo(PayReason.BUY_MODEL, 1011, 1,-1,mPagePos);
                PayPrice pp;
                pp = PayTools.GetPrice(pushPricericeId);
                // Only payType none is handled. If the currency cannot be spent, StartBuyItem buys
                // lessBuyNum of it, and LessCurrencyResult retries this click on success.
                if (pp.payType == PayType.none)
                {
                    if (!ItemManager.instance.UseItem(pp.itemId, pp.payNum))
                    {
                        PaymentManager.instance.StartBuyItem(-1, pp.itemId, pp.lessBuyNum, LessCurrencyResult);
                    }
                    else
                    {
                        ModelLevelManager.instance.BuyCurLvelDegree(pushMessage.itemIdOrDegree);
                    }
                }
                else
                {
                    Debug.LogError("这个关卡的价格不是使用金币钻石");
                }
                break;
            case PushType.roleProperty:
                RolePropertyManager.instance.UpgradeProperty(roleId, pushItemId, mPagePos);
                break;
        }
    }
    public void OnBuyVipResult(bool result,int param1, int param2)
    {

        if (result)
        {
            VipManager.instance.levelUp();
        }
    }
    public void LessCurrencyResult(bool result, int num, int cid)
    {
        // On a successful currency purchase the same click runs again, so the offer is paid with
        // the new currency.
        if (result)
        {
            //购买成功
            OnPushBuyClick();
        }
    }
    void Awake()
    {
        // Subscribing here and unsubscribing in OnDestroy stops the dispatcher from calling a
        // destroyed panel.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemUnlockEvent);
        GameEventDispatcher.addListener("UI_LevelDegreeBuyEvent", OnLvelDegreeEvent);
        GameEventDispatcher.addListener("RolePropertyUpgradeEvent", OnRolePropertyUpgradeEvent);
    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemUnlockEvent);
        GameEventDispatcher.removeListener("UI_LevelDegreeBuyEvent", OnLvelDegreeEvent);
        GameEventDispatcher.removeListener("RolePropertyUpgradeEvent", OnRolePropertyUpgradeEvent);
    }
    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        // Events that arrive while the panel is inactive are ignored.
        if (!this.gameObject.active)
            return;
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        int itemId = (int)e.itemId;
        if (itemId == pushItemId)
        {
            // For item 803 with no next VIP level, the card is marked as owned and the button is
            // hidden, with no rebuild.
            if (pushItemId == 803)
            {
                if (!VipManager.instance.hasNextLevel())
                {
                    cardModel.ShowIsGet();
                    cardModel.ShowCardBuy();
                    buyButton.SetActive(false);
                    return;
                }
            }
            else if (pushItem.tag == "role")
            {
                UIManager.instance.showAlertTip(pushItem.name + "变得更强大了");
                if (RoleManager.instance.GetRoleLevel(pushItemId) >= RoleManager.instance.GetRoleMaxLevel())
                {
                    buyButton.SetActive(false);
                    upgradeRoleTipLabel.SetActive(false);
                    return;
                }
            }
            else if (pushItem.tag == "equip")
            {
                if (EquipmentManager.instance.IsCruEquipMaxLevel())
                {
                    buyButton.SetActive(false);
                    upgradeEquipLabel.gameObject.SetActive(false);
                    return;
                }
            }
             // Below the cap the whole UI is rebuilt, so the model, price and labels follow the
             // new level.
             ShowPushItemUI();
        }
    }
    public void OnRolePropertyUpgradeEvent(object sender, GameEvent evt)
    {
        if (!gameObject.active)
            return;
        UI_RolePropertyUpgradeEvent e = (UI_RolePropertyUpgradeEvent)evt;
        // Only a role-property offer follows the upgrade; other offers' ids are items or degrees.
        if (pushMessage.pushType == PushType.roleProperty && e.propertyId == pushItemId)
        {
            //属性升级改变内容
            RefreshPrice();
            RefreshBtnAndLabel();
            
            rpp.Init(GameDataManager.getCurrentRoleId(), rpp.propertyId, mPagePos);
            // rpp.Init runs first, so the property prefab is redrawn before the alert text is
            // built.
            RolePropertyConfig rpConfig = RolePropertyManager.instance.GetRoleProperty(roleId); ;
            float propertyAdd = rpConfig.GetPropertyAdd(pushItemId);
            string propertyName = rpConfig.GetPropertyName(pushItemId);
            string addStr;
            // Property 0 shows the raw amount. Property 2 shows a percent, where +0.01 keeps a
            // value such as 14.999 from truncating to 14. Other properties are scaled by 1000 and
            // shown with one decimal: 0.025 becomes "25", then "2.5%".
            if (e.propertyId == 0)
            {
                //血量
                addStr = "" +propertyAdd;
            }
            else if (e.propertyId == 2)
            {
                //金币
                addStr = "" + ((int)((propertyAdd * 100)+0.01)  )+ "%";
            }
            else
            {
                //攻击和暴击
                addStr = "" + (int)(propertyAdd * 1000);
                // A single digit gets a leading 0, so 0.005 becomes "5", then "05", then "0.5%".
                if (addStr.Length == 1)
                {
                    addStr = addStr.Insert(addStr.Length - 1, "0");
                }
                addStr = addStr.Insert(addStr.Length - 1, ".")+"%";
            }

            UIManager.instance.showAlertTip(propertyName +  "增加了"+ addStr);
            CreateRolePropertyEffect();
        }
    }
    public void OnItemUnlockEvent(object sender, GameEvent evt)
    {
        if (!gameObject.active)
            return;
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        ItemID itemID= e.itemId;
        Item item = ItemManager.instance.GetItem(itemID);
        // When the item whose count changed is the offered item, the button is hidden.
        // Role-property offers are excluded because their id is a property id.
        if (item.itemId == pushItemId && pushMessage.pushType!= PushType.roleProperty)
        {
            buyButton.SetActive(false);
            // VIP, diamond and level items change count without the "you got" alert.
            if (itemID != ItemID.VIP && itemID != ItemID.DIAMOND && itemID != ItemID.LEVEL)
            {
                UIManager.instance.showAlertTip("恭喜你获得" + item.name);
            }
        }
    }

    public void OnLvelDegreeEvent(object sender, GameEvent evt)
    {
        // When the bought level id matches this degree offer, the card is marked as owned and the
        // button is hidden.
        if (pushMessage.pushType == PushType.levelDgeree)
        {
            UI_LevelDegreeBuyEvent e = (UI_LevelDegreeBuyEvent)evt;
            if (e.levelId == pushItemId)
            {
                buyButton.SetActive(false);
                cardModel.ShowIsGet();
                cardModel.ShowCardBuy();
                UIManager.instance.showAlertTip("关卡难度已降低");
            }
        }
    }
}
