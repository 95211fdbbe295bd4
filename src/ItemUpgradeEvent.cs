/// <summary>
/// An event raised after an item's level is set, naming that item.
/// </summary>
public class ItemUpgradeEvent : GameEvent
{
    public const string EVENT_TYPE = "ItemUpgradeEvent";
    public ItemID itemId;

    public ItemUpgradeEvent(ItemID itemId) : base(EVENT_TYPE)
    {
        this.itemId = itemId;
    }
}
