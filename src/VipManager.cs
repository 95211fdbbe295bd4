/*
 * Reads the VIP level from ItemManager and per-level settings from the VipConfig list. An upgrade
 * pays a currency price directly, or when the player is short it buys the shortfall and runs
 * OnUpgradeVip again. A real-money price calls levelUp only after a successful payment. Free
 * resurrections are tracked in PlayerUtils as a count plus the time of the last one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// VIP is item 803; its item level is the VIP level (0: none).
public class VipManager
{
    public static VipManager instance;
    public VipInterface vipInterface;
    public List<VipLevelConfig> levels = new List<VipLevelConfig>();

    public VipManager(VipInterface inf)
    {
        instance = this;
        vipInterface = inf;
        FileUtil.loadConfig("VipConfig", ref levels, null);
    }

    public int getVipLevel()
    {
        return ItemManager.instance.GetItem(ItemID.VIP).Level;
    }

    public VipLevelConfig GetConfig(int level)
    {
        return levels.Find(l => l.level == level);
    }

    public bool hasNextLevel()
    {
        return GetConfig(getVipLevel() + 1) != null;
    }

    // Price id of the next VIP level (of the top level once there).
    public int GetVipUpgradePrice()
    {
        VipLevelConfig next = GetConfig(getVipLevel() + 1);
        // At the top level no next config exists, so the last entry's price id is returned; an
        // empty list gives index -1 and throws.
        return next != null ? next.priceId : levels[levels.Count - 1].priceId;
    }

    public void OnUpgradeVip()
    {
        if (!hasNextLevel()) return;
        PayPrice pp = PayTools.GetPrice(GetVipUpgradePrice());
        // Only PayType.none is paid with an in-game item here; every other type goes to real
        // payment.
        if (pp.payType == PayType.none)
        {
            if (ItemManager.instance.UseItem(pp.itemId, pp.payNum)) levelUp();
            else PaymentManager.instance.StartBuyItem(-1, pp.itemId, pp.lessBuyNum, (ok, n, c) => { if (ok) OnUpgradeVip(); });
        }
        else
        {
            PaymentManager.instance.StartPayByTag(-1, "vip" + (getVipLevel() + 1), 1, (ok, n, c) => { if (ok) levelUp(); });
        }
    }

    public void levelUp()
    {
        ItemManager.instance.UpgradeItem(ItemID.VIP);
        vipInterface.OnVIPLevelUp();
    }

    public void PlayUISelect(GameObject player)
    {
        vipInterface.PlayUISelect(player);
    }

    public int GetVipRessurectCount(int level)
    {
        // A negative level means the current VIP level; a level without a config allows 0.
        VipLevelConfig c = GetConfig(level < 0 ? getVipLevel() : level);
        return c != null ? c.resurrectCount : 0;
    }

    public bool CanVipResurrectToday()
    {
        DateTime last = LastFreeResurrectTime;
        bool today = last.Date == DateTime.Now.Date;
        // Example: at VIP 2 with 3 a day, a last resurrection on an earlier date passes whatever
        // the stored count is, while one today passes only while the count is below 3; VIP 0 never
        // passes.
        return getVipLevel() > 0 && (!today || TodayFreeResurrectCount < GetVipRessurectCount(-1));
    }

    public int TodayFreeResurrectCount
    {
        get { return PlayerUtils.GetInt("VipFreeResurrectCount", 0); }
        set { PlayerUtils.Save("VipFreeResurrectCount", value); }
    }

    public DateTime LastFreeResurrectTime
    {
        get { return new DateTime(long.Parse(PlayerUtils.GetString("VipLastFreeResurrect", "0"))); }
        set { PlayerUtils.Save("VipLastFreeResurrect", value.Ticks.ToString()); }
    }
}
