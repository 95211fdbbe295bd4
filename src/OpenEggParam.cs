/*
 * Settings for OpenEggUI: the item, the fragment id and count, whether the panel closes after one
 * success, and two caller callbacks. canContinue's result is cast to OpenEggStatus, so it should
 * return 0, 1 or 2.
 */
using System;

// what the egg screen opens for: status check and result callback come from the caller
public class OpenEggParam
{
    public enum OpenEggStatus { CanOpen, CanBuyCount, CanBuyThings }
    public enum OpenEggReason { Normal, Equip, Weapon }

    public int itemId;
    public int fragmentId;
    public int count;
    public bool isOnlyOnce;
    public OpenEggReason reason;
    public Func<int> canContinue;
    public Action<bool> OnResult;

    /// <summary>
    /// Defaults to repeatable opening for the Normal reason.
    /// </summary>
    public OpenEggParam(int itemId, int fragmentId, int count) : this(itemId, fragmentId, count, false, OpenEggReason.Normal)
    {
    }

    public OpenEggParam(int itemId, int fragmentId, int count, bool isOnlyOnce, OpenEggReason reason)
    {
        this.itemId = itemId;
        this.fragmentId = fragmentId;
        this.count = count;
        this.isOnlyOnce = isOnlyOnce;
        this.reason = reason;
    }
}
