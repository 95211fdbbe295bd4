/*
 * Runs weapon upgrades and evolves on top of config lookups by weapon id or role, keeping the step
 * count and evolve level under the PlayerPrefs keys weapon_upcount_ and weapon_evo_ followed by
 * the id. Every purchase goes through Pay, which grants at once when the game currency covers the
 * price. Otherwise Pay starts a purchase, and on success either grants (real-money prices) or
 * reruns the whole buy method, so the cap and price are checked again and paid from the new
 * balance. Each grant sends an OnEquipmentUpgradeEvent, and an evolve also sends an
 * ItemUpgradeEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// weapons 1100.. are items (Level = weapon level); upgrade counts and evolve levels kept in PlayerPrefs.
// Evolve level e caps the weapon level at evoMaxLevels[e]; reaching the cap needs an evolve.
public class UIWeaponManager
{
    public static UIWeaponManager instance;
    /// <summary>
    /// With these values evolve levels 0 to 3 exist, so a weapon at evolve 1 stops upgrading at
    /// level 3, and only evolve 3 reaches level 5.
    /// </summary>
    public int[] evoMaxLevels = { 2, 3, 4, 5 };
    List<UIWeaponConfig> weapons = new List<UIWeaponConfig>();

    public UIWeaponManager()
    {
        FileUtil.loadConfig("UIWeaponConfig", ref weapons, null);
    }

    public UIWeaponConfig GetWeaponConfig(int weaponId)
    {
        return weapons.Find(w => w.weaponId == weaponId);
    }

    public UIWeaponLevelConfig GetLevelConfig(int weaponId, int level)
    {
        return GetWeaponConfig(weaponId).GetLevelConfig(level);
    }

    public int GetWeaponIdByRole(int roleId)
    {
        // Takes the first weapon whose roles contain roleId; for a role under no weapon, Find
        // gives null and reading weaponId then throws.
        return weapons.Find(w => Array.IndexOf(w.roles, roleId) >= 0).weaponId;
    }

    public int GetCurWeaponId()
    {
        return GetWeaponIdByRole(GameDataManager.getCurrentRoleId());
    }

    public int GetWeaponLevel(int weaponId)
    {
        return ItemManager.instance.GetItem(weaponId).Level;
    }

    public int GetUpgradeCount(int weaponId)
    {
        return PlayerPrefs.GetInt("weapon_upcount_" + weaponId, 0);
    }

    public int GetEvoLevel(int weaponId)
    {
        return PlayerPrefs.GetInt("weapon_evo_" + weaponId, 0);
    }

    public int GetWeaponMaxEvoLevel()
    {
        return evoMaxLevels.Length - 1;
    }

    public int GetWeaponMaxLevel(int evoLevel)
    {
        // Out-of-range evolve levels are clamped: -1 reads index 0 (cap 2), and 9 reads index 3
        // (cap 5).
        return evoMaxLevels[Mathf.Clamp(evoLevel, 0, GetWeaponMaxEvoLevel())];
    }

    public bool GetCanEvolve(int weaponId)
    {
        return GetEvoLevel(weaponId) < GetWeaponMaxEvoLevel();
    }

    public bool IsCurWeaponMaxEvoLevel()
    {
        return !GetCanEvolve(GetCurWeaponId());
    }

    public int GetLevelDamage(int weaponId, int level)
    {
        return GetLevelConfig(weaponId, level).damage;
    }

    // the price of one upgrade at this level, as a currency item holding the amount
    public Item GetLevelUpgradeItem(int weaponId, int level)
    {
        UIWeaponLevelConfig c = GetLevelConfig(weaponId, level);
        return ItemManager.instance.CloneItem(c.priceItem, c.priceNum);
    }

    public int GetWeaponEvoPriceId(int weaponId, int evoLevel)
    {
        int[] ids = GetWeaponConfig(weaponId).evoPriceIds;
        // Evolve levels past the end of this price list reuse its last id.
        return ids[Mathf.Clamp(evoLevel, 0, ids.Length - 1)];
    }

    public int GetWeaponOneKeyEvoPrice(int weaponId, int evoLevel)
    {
        int[] ids = GetWeaponConfig(weaponId).oneKeyPriceIds;
        return ids[Mathf.Clamp(evoLevel, 0, ids.Length - 1)];
    }

    public string GetQualitySprite(int quality)
    {
        return "weapon_quality_" + quality;
    }

    public GameObject GetLevelModel(int level)
    {
        // The level is clamped to 1 through the top cap (5 here), so level 0 loads Weapon_1 and
        // level 7 loads Weapon_5.
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Models/Weapon/Weapon_" + Mathf.Clamp(level, 1, GetWeaponMaxLevel(GetWeaponMaxEvoLevel()))));
    }

    public GameObject GetWeaponDriverModel(Transform parent)
    {
        return NGUITools.AddChild(parent != null ? parent.gameObject : null, Resources.Load<GameObject>("Models/Weapon/WeaponDriver"));
    }

    // one upgrade step; the last step of a level raises the level and starts the count again
    public void OnBuyUpgradeCount(int weaponId, PayPos pos)
    {
        int level = GetWeaponLevel(weaponId);
        // Upgrades stop at the cap of the stored evolve level, and the tip shown depends on
        // whether an evolve can still raise that cap.
        if (level >= GetWeaponMaxLevel(GetEvoLevel(weaponId)))
        {
            UIManager.instance.showAlertTip(GetCanEvolve(weaponId) ? "需要进化" : "已满级");
            return;
        }
        // The retry is this method itself, so after a currency purchase the cap is checked and the
        // price charged afresh; price id 0 only names the real-money tag.
        Pay(new PayPrice(GetLevelUpgradeItem(weaponId, level)), 0, () => OnBuyUpgradeCount(weaponId, pos), () =>
        {
            int count = GetUpgradeCount(weaponId) + 1;
            // Example: with upgradeCount 3 and a stored count of 2, this step makes 3, so the
            // count resets to 0 and the item levels up; from 0 it would store 1.
            bool levelUp = count >= GetLevelConfig(weaponId, level).upgradeCount;
            PlayerPrefs.SetInt("weapon_upcount_" + weaponId, levelUp ? 0 : count);
            PlayerPrefs.Save();
            if (levelUp) ItemManager.instance.UpgradeItem(weaponId);
            GameEventDispatcher.dispatcherEvent(OnEquipmentUpgradeEvent.EVENT_TYPE, new OnEquipmentUpgradeEvent(weaponId));
        });
    }

    public void OnBuyEvoLevel(int weaponId, PayPos pos)
    {
        if (!GetCanEvolve(weaponId))
        {
            UIManager.instance.showAlertTip("已满级");
            return;
        }
        int priceId = GetWeaponEvoPriceId(weaponId, GetEvoLevel(weaponId));
        Pay(PayTools.GetPrice(priceId), priceId, () => OnBuyEvoLevel(weaponId, pos), () => AddEvoLevel(weaponId));
    }

    // evolves straight to the last evolve level
    public void OnBuyOneKeyEvole(int weaponId)
    {
        if (!GetCanEvolve(weaponId))
        {
            UIManager.instance.showAlertTip("已满级");
            return;
        }
        int priceId = GetWeaponOneKeyEvoPrice(weaponId, GetEvoLevel(weaponId));
        // From evolve 1 with the array shown, the grant adds two levels one at a time and sends
        // both events twice.
        Pay(PayTools.GetPrice(priceId), priceId, () => OnBuyOneKeyEvole(weaponId), () =>
        {
            while (GetCanEvolve(weaponId)) AddEvoLevel(weaponId);
        });
    }

    public void AddEvoLevel(int weaponId)
    {
        // Checked again because AddEvoLevel is public and also runs in the one-key loop, which
        // ends only when this refuses at the top.
        if (!GetCanEvolve(weaponId)) return;
        PlayerPrefs.SetInt("weapon_evo_" + weaponId, GetEvoLevel(weaponId) + 1);
        PlayerPrefs.Save();
        GameEventDispatcher.dispatcherEvent(OnEquipmentUpgradeEvent.EVENT_TYPE, new OnEquipmentUpgradeEvent(weaponId));
        GameEventDispatcher.dispatcherEvent(ItemUpgradeEvent.EVENT_TYPE, new ItemUpgradeEvent((ItemID)weaponId));
    }

    // game currency is spent here; short of it the shortfall is bought and the step retried; money goes to payment
    void Pay(PayPrice price, int priceId, Action retry, Action grant)
    {
        if (price.payType == PayType.PayMoney)
        {
            PaymentManager.instance.StartPayByTag(-1, "weapon" + priceId, 1, (bool result, int cid, int n) => { if (result) grant(); });
        }
        else if (ItemManager.instance.UseItem(price.itemId, price.payNum))
        {
            grant();
        }
        else
        {
            // A false result calls nothing, so the level and counts stay as they were.
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.lessBuyNum, (bool result, int cid, int n) => { if (result) retry(); });
        }
    }
}
