/*
 * Panel for using or buying XP stones for the current role. Show opens it and Refresh picks buy or
 * use mode. Using a stone consumes one, adds 400 experience and sets a new slider target, which
 * Update animates toward. A level rise is drawn as a fill to full followed by a restart from empty
 * toward the new level's progress.
 */
using System;
using System.Linq;
using UnityEngine;
using GameUtil;

public class XPStoneUI : MonoBehaviour
{
    public const string Name = "XPStonePanel";

    public static XPStoneUI instance;
    public UILabel contenLabel;
    public UILabel xpCountLabel;
    public GameObject buyLabel;
    public GameObject buyBtn;
    public GameObject useBtn;

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UISlider levelSlider;
    private bool isBuy;

    /// <summary>
    /// Target fraction for levelSlider; Update eases the visible value toward it.
    /// </summary>
    private float sliderValue;
    public GameObject levelObj;
    private bool isSliderChange = false;
    /// <summary>
    /// Role level when the panel was refreshed or a level rise was last animated; ShowSliderAni
    /// compares against it.
    /// </summary>
    private int startLevel = 0;

    private void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
    }

    private void Update()
    {
        if (sliderValue != levelSlider.value)
        {
            isSliderChange = true;
           
            // Easing by twice the frame time only approaches the target, so the 0.03 threshold
            // below is what ends the animation.
            levelSlider.value = Mathf.Lerp(levelSlider.value, sliderValue, Time.deltaTime*2);
            if (Mathf.Abs(levelSlider.value - sliderValue) < 0.03f)
            {
                // A target of exactly 1 marks a level rise set by ShowSliderAni rather than a
                // normal progress value.
                if (sliderValue == 1f)
                {
                    RolePropertyConfig role = RolePropertyManager.instance.GetRoleProperty(GameDataManager.getCurrentRoleId());
                    int lev = RolePropertyManager.instance.GetRoleLevel();
                    // At level 30 or more the bar stays full; below it the bar restarts from 0
                    // toward the new fraction, e.g. 200 of 800 experience gives 0.25.
                    if (lev >= 30)
                    {
                        sliderValue = 1;
                        levelSlider.value = 1;
                    }
                    else
                    {
                        sliderValue = (float)role.Experience / role.GetLvelPropertyByLevel(role.GetRoleLevel()).experence;
                        levelSlider.value = 0;
                    }
                    levelLabel.text = lev+"";
                }else
                RefreshSlider();
            }
        }
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
    }

    public void OnItemCountChange(System.Object sender, GameEvent evt)
    {
        // Events that arrive while the panel is hidden are ignored.
        if (!this.gameObject.activeSelf) return;
            Item xpStone = ItemManager.instance.GetItem(ItemID.XPStone);
            // With no stones left, this panel gives way to the buy panel at depth 900, the depth
            // Show also uses.
            if (xpStone.Count <= 0)
            {
                OnClose();
                UIManager.instance.ShowPanel(XPStoneBuyUI.Name,900);
            }else
            {
                RefreshLabel();
            }
    }

    public static void Show(bool isBuy)
    {
        // Refresh goes through instance, set in Awake, so the panel must have awakened once before
        // Show is called.
        UIManager.instance.ShowPanel(Name,900);
        instance.Refresh(isBuy);
    }

    private void Refresh(bool _isBuy)
    {
        isBuy = _isBuy;
        // Buy mode hides the level display and use button and shows the buy button and label; use
        // mode is the reverse.
        levelObj.SetActive(!_isBuy);
        buyBtn.SetActive(_isBuy);
        useBtn.SetActive(!_isBuy);
        buyLabel.SetActive(_isBuy);
        contenLabel.text = _isBuy ? "经验值可以快速升级角色等级" : "哎呀，经验值不够啦，快使用经验晶石升级吧！";
        RefreshLabel();
        RefreshSlider();
        // Recorded last, so later level rises are measured from the level shown now.
        startLevel = RolePropertyManager.instance.GetRoleLevel();
    }

    private void RefreshLabel()
    {
        xpCountLabel.text = "x" + ItemManager.instance.GetItem(ItemID.XPStone).Count;
    }

    private void RefreshSlider()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        int roleLevel = RolePropertyManager.instance.GetRoleLevel();
        levelLabel.text = roleLevel+"";

        RolePropertyConfig role =RolePropertyManager.instance.GetRoleProperty(roleId);
         // Experience within the current level over that level's requirement, e.g. 300 of 600
         // gives 0.5; setting the value as well leaves Update idle until the target changes.
         sliderValue = (float)role.Experience/role.GetLvelPropertyByLevel(role.GetRoleLevel()).experence;
         levelSlider.value = sliderValue;
        nameLabel.text = ItemManager.instance.GetItem(roleId).name;
    }

    private void ShowSliderAni()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        int lev = RolePropertyManager.instance.GetRoleLevel();
        if (lev > startLevel)
        {
            // The label is written early only when two or more levels were gained; Update writes
            // it again when the bar reaches full.
            if(lev - startLevel >= 2)
                levelLabel.text = lev + "";
            sliderValue = 1;
            // Updated so the next stone compares against this level.
            startLevel = lev;
        }
        else
        {
            RolePropertyConfig role = RolePropertyManager.instance.GetRoleProperty(roleId);
            sliderValue = (float)role.Experience / role.GetLvelPropertyByLevel(role.GetRoleLevel()).experence;
        }
    }

    public void OnUseXPStone()
    {
        // No stone is consumed at the level 30 cap, the same cap Update checks.
        if (RolePropertyManager.instance.GetRoleLevel() >= 30)
        {
            UIManager.instance.showAlertTip("人物已满级");
            return;
        }

        // Only a successful UseItem grants the experience and refreshes the display.
        if (ItemManager.instance.UseItem(ItemID.XPStone, 1))
        {
            RolePropertyManager.instance.AddExerperience(400);
            RefreshLabel();
            ShowSliderAni();
        }
    }

    public void OnBuyXPStone()
    {
        int itemId = 950;
        int price = ItemManager.instance.GetItem(itemId).price;
        
        // Buys one stone at the item's listed price through PayTools.
        PayTools.BuyItem(itemId, price, 1, PayPos.Buy_XPStone);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
