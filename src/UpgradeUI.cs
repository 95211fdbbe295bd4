/*
 * Shows the role upgrade panel. Show turns a negative id into the current role and raises ids
 * below 100 by 100, opens the panel, and ShowPage caches the role's attributes and item before
 * calling Flush and starting the CreateRole coroutine. Flush redraws hearts, stars, prices, the
 * max-level toggles and the mask, and restarts the tweens. Single-step and one-key upgrades go
 * through PayTools or LTUIInterface. When "ItemUpgradeEvent" arrives, the panel plays the upgrade
 * animation, redraws and adds a particle. When the coin or diamond count changes, it refreshes the
 * currency labels. ResurrectPanel gets updateBtnEffectAndTip with 0 on each Flush and with 1 on
 * close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Role升级界面
/// </summary>
public class UpgradeUI : MonoBehaviour
{
    public const string Name = "UpgradePanel";
    /// <summary>
    /// Set in Awake and used by Show, so ShowPanel must have created the panel first.
    /// </summary>
    private static UpgradeUI instance;
    public GameObject[] Boats;
    public Transform CurAttriTr;
    public Transform NextAttriTr;
    public GameObject MaxInfoBtn;
    public GameObject UpgradeBtn;
    public GameObject UpgradeMaxBtn;
    public UILabel maxBtnLabel;

    /// <summary>
    /// 升级位置
    /// </summary>
    public GameObject rolePos;
    public GameObject stampPic;
    public UILabel levelUpTipLabel;
    public UILabel name1;
    public UILabel name2;
    public GameObject levelUpGroup;
    public GameObject normalAttri;
    public GameObject maxAttri;
    public UILabel coinLabel;
    public UILabel diamondLabel;
    public GameObject upgradeParticle;
    public UIPayLabel mUpgradePrice;
    private GameObject playerModel;
    /// <summary>
    /// Holds the id of the model now on screen. Show always passes an id of at least 100, so the
    /// first CreateRole call always builds a model.
    /// </summary>
    private int lastRoleId = 0;
    private bool isUpgrade = false;
    private UIAnimatorControl playerAni;
    public GameObject maskGroup;
    public UISprite quality;

    public int roleId;
    private EnterUpgradeUIReason reason;
    private RoleAttr mRoleAttr;
    private Item mRole;
    public UITweener[] tps;
    public UpgradeUIPayArea mPayArea;

    public static void Show(int roleId, EnterUpgradeUIReason reason, int depth = 0)
    {
        // Example: -1 becomes the current role's id, 0 becomes 100, and 105 stays 105.
        if (roleId < 0)
        {
            roleId = GameDataManager.getCurrentRoleId();
        }
        if(roleId < 100)  //1.4传入的白船id是0.app里其他地方都是100
        {
            roleId += 100;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(roleId, reason);
    }

    private void ShowPage(int roleId, EnterUpgradeUIReason reason)
    {
        this.roleId = roleId;
        this.reason = reason;
        mUpgradePrice.needShowCurrency = true;
        mRoleAttr = RoleManager.instance.getRoleAttr(roleId);
        mRole = ItemManager.instance.GetItem(roleId);
        Flush();

        // Started after Flush, so the labels are drawn before the model appears.
        StartCoroutine("CreateRole");
    }

    void Awake()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemChangeEvent);
        instance = this;
        //载入船的模型
        Object[] loaded = Resources.LoadAll("Boats");
        Boats = new GameObject[loaded.Length];
        for (int i = 0; i < loaded.Length; i++)
        {
            Boats[i] = loaded[i] as GameObject;
        }
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemChangeEvent);
        
        
    }

    void OnEnable()
    {
        RefreshCurrency();
    }

    IEnumerator CreateRole()
    {
        // When the role is unchanged, the existing model only replays its enter animation. This
        // relies on playerAni from an earlier build.
        if (roleId == lastRoleId)
        {
            playerAni.PlayEnterUpgrade();
            isUpgrade = false;
            yield break;
        }
        if (playerModel != null)
        { 
            GameObject.Destroy(playerModel);
        }
        // Destroy takes effect at the end of the frame, so the old model is gone before the new
        // one is parented under rolePos.
        yield return new WaitForSeconds(0.2f);
        lastRoleId = roleId;
        playerModel = RoleManager.instance.getRoleModel(roleId);
        playerModel.transform.parent = rolePos.transform;
        NGUITools.SetChildLayer(playerModel.transform, 20);
        playerModel.transform.localPosition = Vector3.zero;
        playerModel.transform.localScale = Vector3.one;
        playerModel.transform.localRotation = Quaternion.identity;
        // Each new model gets its own UIAnimatorControl, which the same-role path and
        // OnRoleUpgradeEvent reuse.
        playerAni = playerModel.AddComponent<UIAnimatorControl>();
        playerAni.PlayEnterUpgrade();
    }

    /// <summary>
    /// Builds the model at once, without the coroutine's wait, and uses the same lastRoleId check.
    /// </summary>
    private void CreateFirstRole()
    {
        if (roleId == lastRoleId)
            return ;
        if (playerModel != null)
        {
            GameObject.Destroy(playerModel);
        }
        lastRoleId = roleId;
        playerModel = RoleManager.instance.getRoleModel(roleId);
        playerModel.transform.parent = rolePos.transform;
        NGUITools.SetChildLayer(playerModel.transform, 20);
        playerModel.transform.localPosition = Vector3.zero;
        playerModel.transform.localScale = Vector3.one;
        playerModel.transform.localRotation = Quaternion.identity;
        playerAni = playerModel.AddComponent<UIAnimatorControl>();
        playerAni.PlayEnterUpgrade();
    }

    private void checkMaskGroup() {
        // The mask appears only while rowing with role 100 at level 1, the same case that
        // OnUpgrade handles without payment.
        if (LTUIInterface.instance.IsRowing() && roleId == 100 && mRole.Level == 1)
        {
            maskGroup.SetActive(true);
        }
        else {
            maskGroup.SetActive(false);
        }
    }

    void Flush()
    {
        
        UpdateAttribute();
        UpdateMaxInfoBtn();
        checkMaskGroup();
        

        if (UIManager.instance.GetPanel("ResurrectPanel"))
        {
            // Sends 0 on every refresh, while OnClose sends 1.
            UIManager.instance.GetPanel("ResurrectPanel").SendMessage("updateBtnEffectAndTip", 0, SendMessageOptions.DontRequireReceiver); 
        }

        // This channel hides the level-up group; other channels leave its current state unchanged.
        if (GameDataManager.getCurrentChannel() == GameChannel.quickgame15)
        {
            levelUpGroup.SetActive(false);
        }

        if (tps != null)
        {
            // Tweens restart from the beginning on every Flush, so each refresh replays them.
            foreach (UITweener tweener in tps)
            {
                if (tweener != null)
                {
                    tweener.ResetToBeginning();
                    tweener.PlayForward();
                }
            }
        }
    }

    private void RefreshCurrency()
    {
        // string.Concat turns the item count into label text.
        coinLabel.text = string.Concat(ItemManager.instance.GetItem(ItemID.coin).Count);
        diamondLabel.text = string.Concat(ItemManager.instance.GetItem(ItemID.diamond).Count);
    }

    void UpdateMaxInfoBtn()
    {
        // Uses exact equality, so only a role exactly at max level shows the max attributes and
        // hides both upgrade buttons.
        bool isMax = mRole.Level == LTUIInterface.instance.GetRoleMaxLevel();
        normalAttri.SetActive(!isMax);
        maxAttri.SetActive(isMax);
        UpgradeMaxBtn.SetActive(!isMax);//满级不显示额外的菜单
        UpgradeBtn.SetActive(!isMax);
    }

    void UpdateAttribute()
    {
        UpdateHearts();
        UpdateStars();
        UpdateNeedLabel();
        Item item = ItemManager.instance.GetItem(roleId);
        name1.text = name2.text = item.name;
        maxBtnLabel.text = ButtonText.OneKeyUpgradeRole;
        quality.spriteName = EquipmentManager.instance.GetQualitySpriteName(item.quality);
        quality.MakePixelPerfect();
    }

    private void UpdateNeedLabel()
    {
        // Below max level, the one-key price is bound to mUpgradePrice and the single-step price
        // for the current level is shown in the pay area. At max level, the pay area is hidden.
        if (mRole.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            int priceId = RoleManager.instance.getRoleAttr(mRole.itemId).oneKeyUpgradePrice;
            PayConfigItem payItem = PayConfigManager.getPayConfig(priceId);
            mUpgradePrice.BindData(payItem);
            mPayArea.rlContent.SetActive(true);
            RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(mRole.itemId, mRole.Level);
            PayConfigItem item = PayConfigManager.getPayConfig(attr.upgradePayConfigId);
            if (item != null)
            {
                // The first positive price wins, in the order coin, diamond, money. For example,
                // coin 0 and diamond 20 shows the diamond icon and "20". If all three are 0 and a
                // fragment id is set, the label and icon keep their old values.
                if (item.priceInCoin > 0)
                {
                    mPayArea.spCurrency.gameObject.SetActive(true);
                    mPayArea.spCurrency.spriteName = "xr_jinbitubiao";
                    mPayArea.labPrice.text = item.priceInCoin.ToString();
                }
                else if (item.priceInDiamond > 0)
                {
                    mPayArea.spCurrency.gameObject.SetActive(true);
                    mPayArea.spCurrency.spriteName = "xr_zuanshitubiao";
                    mPayArea.labPrice.text = item.priceInDiamond.ToString();
                }
                else if (item.priceInMoney > 0)
                {
                    mPayArea.spCurrency.gameObject.SetActive(false);
                    mPayArea.labPrice.text = item.priceInMoney + " 元";
                }
                else if (item.buyInFragmentId <= 0) //不能用碎片时免费
                {
                    mPayArea.spCurrency.gameObject.SetActive(false);
                    mPayArea.labPrice.text = "免费升级";
                }
            }
            else
            {
                Debug.Log("获取等级价格配置出错");
            }
        }
        else
        {
            mPayArea.rlContent.SetActive(false);
        }
    }

    void UpdateHearts()
    {
        // The heart and star rows use swapped child names, "Starts" here and "Hearts" in
        // UpdateStars. The next row only updates up to level 5; at level 5 it keeps its old
        // display.
        int curLevel = RoleManager.instance.GetRoleLevel(roleId);
        CurAttriTr.FindChild("Starts").GetComponent<Hearts>().UpdateHearts(curLevel);
        int nextLevel = curLevel + 1;
        if (nextLevel <= 5)
        {
            NextAttriTr.FindChild("Starts").GetComponent<Hearts>().UpdateHearts(nextLevel);
        }
    }

    void UpdateStars()
    {
        int curLevel = RoleManager.instance.GetRoleLevel(roleId);
        CurAttriTr.FindChild("Hearts").GetComponent<Hearts>().UpdateHearts(curLevel);
        int nextLevel = curLevel + 1;
        if (nextLevel <= 5)
        {
            NextAttriTr.FindChild("Hearts").GetComponent<Hearts>().UpdateHearts(nextLevel);
        }
    }

    void OnClose()
    {
        UIManager.instance.HidePanel(Name);
        if (UIManager.instance.GetPanel("ResurrectPanel"))
        {
            UIManager.instance.GetPanel("ResurrectPanel").SendMessage("updateBtnEffectAndTip", 1, SendMessageOptions.DontRequireReceiver); 
        }
    }

    public void OnUpgrade()
    {
        // Logs the next level as the target.
        LogSender.SaveIntentPayInfo(PayReason.UPGRADE_ROLE, mRole.itemId, mRole.Level + 1, 3, PayPos.ROLE_UPGRADE_UI, "");
        // Role 100 at level 1 is upgraded through LTUIInterface without a pay config, and the
        // panel closes if rowing.
        if (roleId == 100 && mRole.Level == 1)
        {
            LTUIInterface.instance.UpgradeRole(roleId);
            if (LTUIInterface.instance.IsRowing())
            {
                OnClose();
            }
        }
        else if (mRole.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(mRole.itemId, mRole.Level);
            PayTools.UpgradeItem(roleId, attr.upgradePayConfigId, mRole.Level + 1, PayPos.ROLE_UPGRADE_UI);
        }
        // Rechecks the mask after the upgrade call, since the role's level may have changed.
        checkMaskGroup();
    }

    void OnMaxUpgrade()
    {
        // Logs 5 as the target level, whatever GetRoleMaxLevel returns.
        LogSender.SaveIntentPayInfo(PayReason.UPGRADE_ROLE, mRole.itemId, 5, 3, PayPos.ROLE_UPGRADE_UI, "");

        int priceId = RoleManager.instance.getRoleAttr(roleId).oneKeyUpgradePrice;
        if (mRole.Level < LTUIInterface.instance.GetRoleMaxLevel())
        {
            PayTools.UpgradeMaxLevel(roleId, LTUIInterface.instance.GetRoleMaxLevel(), priceId);

        }
    }
   

    public void BuyGoodsInStore()
    {
        // Places the store 1200 above the current top panel.
        int depth = UIManager.instance.GetTopPanelZ()+1200;  //比bottompanel大
        UIManager.instance.ShowPanel("StorePanel", depth); //道具购买界面
     
    }

    public void ShowUpgradeMaxUIInGame()
    {
        // Opens the one-key panel at depth 1000 for the same role id.
        UpgradeMaxUI.Show(roleId, 1000); //显示界面
    }

    IEnumerator ShowUpgradeParticle()
    {
        // Each call adds a new particle instance under rolePos.
        NGUITools.AddChild(rolePos, upgradeParticle);
        yield return null;
    }

    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        // Upgrade events that arrive while the panel is hidden are ignored, so nothing redraws off
        // screen.
        if (!gameObject.activeSelf)
        {
            return;
        }

        isUpgrade = true;
        ItemUpgradeEvent varEvt = (ItemUpgradeEvent)evt;
        playerAni.PlayUpgrade(roleId);//在role升级时播放升级动画
        MusicManager.instance.PlayRoleUpgrade();
        Flush();
        StartCoroutine("ShowUpgradeParticle");
    }

    public void OnItemChangeEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent ievt = (ItemCountChangeEvent)evt;
        ItemID itemId = ievt.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // Only coin and diamond changes refresh the labels; other items are ignored.
        if ((itemId == ItemID.coin) || (itemId == ItemID.diamond ))
        {//刷新玩家资产
            RefreshCurrency();
        }
    }
}
