/// <summary>
/// Game event that carries a level id under its EVENT_TYPE name.
/// </summary>
public class UI_LevelDegreeBuyEvent : GameEvent
{
    public const string EVENT_TYPE = "UI_LevelDegreeBuyEvent";
    public int levelId;

    public UI_LevelDegreeBuyEvent(int levelId) : base(EVENT_TYPE)
    {
        this.levelId = levelId;
    }
}
