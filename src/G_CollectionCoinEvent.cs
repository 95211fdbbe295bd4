/// <summary>
/// An event dispatched each time the run collects coins; it carries no data.
/// </summary>
public class G_CollectionCoinEvent : GameEvent
{
    public const string EVENT_TYPE = "G_CollectionCoinEvent";

    public G_CollectionCoinEvent() : base(EVENT_TYPE)
    {
    }
}
