/// <summary>
/// GameEvent under its own type name carrying the picked-up prop's id.
/// </summary>
public class PickUpPropEvent : GameEvent
{
    public const string EVENT_TYPE = "PickUpPropEvent";
    public int propId;

    public PickUpPropEvent(int propId) : base(EVENT_TYPE)
    {
        this.propId = propId;
    }
}
