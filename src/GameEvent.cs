/// <summary>
/// The base event carrying the type string that listeners are keyed by.
/// </summary>
public class GameEvent
{
    public string type;

    public GameEvent(string type)
    {
        this.type = type;
    }
}
