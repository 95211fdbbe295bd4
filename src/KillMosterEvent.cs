/// <summary>
/// An event raised for each kill, recording whether it was a shot.
/// </summary>
public class KillMosterEvent : GameEvent
{
    public const string EVENT_TYPE = "KillMosterEvent";
    public bool isShoot;

    public KillMosterEvent(bool isShoot) : base(EVENT_TYPE)
    {
        this.isShoot = isShoot;
    }
}
