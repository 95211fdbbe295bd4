/// <summary>
/// An event raised after an item's saved count changes, naming that item.
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
    public const string EVENT_TYPE = "ItemCountChangeEvent";
    public ItemID itemId;

    public ItemCountChangeEvent(ItemID itemId) : base(EVENT_TYPE)
    {
        this.itemId = itemId;
    }
}
