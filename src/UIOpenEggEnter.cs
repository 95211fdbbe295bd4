/*
 * Turns the attached button into an entry to the egg-opening panel, in one of three modes. Init
 * stores the item, fragment and count values and rebinds the button's onClick to OnNormal,
 * OnOpenWeapon or OnOpenEquip, depending on the source. Each handler builds an OpenEggParam and
 * opens OpenEggUI with it. The param's canContinue reports a status as an int, and its OnResult
 * grants the reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LTUnityUIAssistTools;
using LTUnityUIAssistTools.UIUtils;
using LTUnityUIAssistTools.UICommon;
using Architecture.UIControllers;
using LTUnityUIAssistTools.UIAnimation;
public class UIOpenEggEnter : MonoBehaviour {

    /// <summary>
    /// These defaults apply only until Init runs.
    /// </summary>
    private int itemId = 851;
    private int fragmentId = 1040;
    private int count = 10;
    private bool isOnlyOnce;
    private OpenEggFrom mFrom;

    public void Init(int itemId,int fragmentId, int fragmentCount, bool isOnlyOnce, OpenEggFrom from)
    {
        this.itemId = itemId;
        this.fragmentId = fragmentId;
        count = fragmentCount;
        this.mFrom = from;
        this.isOnlyOnce = isOnlyOnce;
        
        UIButton btn = GetComponent<UIButton>();
        // Clearing first leaves a single handler even when Init runs on every refresh; a source
        // not listed in the switch leaves the button with no handler.
        btn.onClick.Clear();
        switch (mFrom)
        {
            case OpenEggFrom.Normal:
                // EventDelegate names the method by string, so renaming these handlers breaks the
                // binding.
                btn.onClick.Add(new EventDelegate(this, "OnNormal"));
                break;
            case OpenEggFrom.Weapon:
                btn.onClick.Add(new EventDelegate(this, "OnOpenWeapon"));
                break;
            case OpenEggFrom.Equip:
                btn.onClick.Add(new EventDelegate(this, "OnOpenEquip"));
                break;
        }
        
    }
    public void OnNormal()
    {
        OpenEggParam param = new OpenEggParam(-1,-1,-1);
        param.canContinue = () =>
        {
            // Normal mode always allows opening.
            return (int)OpenEggParam.OpenEggStatus.CanOpen;
        };
        // On success one LotteryType prize is drawn at random and granted as its LotteryConfig row says.
        param.OnResult = (result) =>
        {
            if (result)
            {
                List<LotteryConfig> prizes = new List<LotteryConfig>();
                FileUtil.loadConfig("LotteryConfig", ref prizes, null, false);
                Array types = Enum.GetValues(typeof(LotteryType));
                // Picks an enum value uniformly. For example, with three LotteryType values
                // Random.Range(0, 3) returns 0, 1 or 2, because the int upper bound is exclusive.
                LotteryType type = (LotteryType)types.GetValue(UnityEngine.Random.Range(0, types.Length));
                // The config row is matched by the enum value's name as text.
                LotteryConfig prize = prizes.Find(p => p.type == type.ToString());
                ItemManager.instance.AddItem(prize.itemId, prize.count);
                UIManager.instance.showAlertTip("恭喜你获得 " + ItemManager.instance.GetItem(prize.itemId).name + "x" + prize.count);
            }
        };
        OpenEggUI.Show(OpenEggFrom.Normal,param,2000);
    }
    public void OnOpenEquip()
    {
        OpenEggParam param = new OpenEggParam(itemId, fragmentId, count, isOnlyOnce, OpenEggParam.OpenEggReason.Equip);
        param.canContinue = () =>
        {
            OpenEggParam.OpenEggStatus status = OpenEggParam.OpenEggStatus.CanOpen;
            // A negative count skips the fragment check, and an owned item reports CanOpen.
            // Otherwise, enough fragments give CanBuyCount and too few give CanBuyThings; for
            // example, a count of 10 with 12 fragments gives CanBuyCount.
            if (count >= 0 && ItemManager.instance.GetItem(itemId).Count <= 0)
            {
                if (ItemManager.instance.GetItem(fragmentId).Count >= count)
                {
                    status = OpenEggParam.OpenEggStatus.CanBuyCount;
                }
                else
                {
                    status = OpenEggParam.OpenEggStatus.CanBuyThings;
                }
            }
            else
            {
                status = OpenEggParam.OpenEggStatus.CanOpen;
            }
            return (int)status;
        };
        param.OnResult = (result) =>
        {
            if (result)
            {
                ItemManager.instance.AddItem(itemId, 1);
            }
        };
        OpenEggUI.Show(OpenEggFrom.Equip, param,2000);
    }
    public void OnOpenWeapon()
    {
        OpenEggParam param = new OpenEggParam(itemId, fragmentId, count, isOnlyOnce, OpenEggParam.OpenEggReason.Weapon);
        param.canContinue = () =>
        {
            OpenEggParam.OpenEggStatus status = OpenEggParam.OpenEggStatus.CanOpen;
            // Same fragment test, but it is gated by whether the weapon can still evolve rather
            // than by ownership.
            if (UIWeaponManager.instance.GetCanEvolve(itemId))
            {
                if (ItemManager.instance.GetItem(fragmentId).Count >= count)
                {
                    status = OpenEggParam.OpenEggStatus.CanBuyCount;
                }
                else
                {
                    status = OpenEggParam.OpenEggStatus.CanBuyThings;
                }
            }
            else
            {
                status = OpenEggParam.OpenEggStatus.CanOpen;
            }
            return (int)status;
        };
        param.OnResult = (result) =>
        {
            if (result)
            {
                // A successful open raises the weapon's evolution level rather than adding an
                // item.
                UIWeaponManager.instance.AddEvoLevel(itemId);
            }
        };
        // Weapon mode opens 800 above the top panel's depth, while the other modes use a fixed
        // depth.
        int depth = UIManager.instance.GetTopPanelZ() + 800;
        OpenEggUI.Show(OpenEggFrom.Weapon,param,depth);
    }
}
