/// <summary>
/// Sent after a task is finished and carries that task's id.
/// </summary>
public class UITaskChangeEvent : GameEvent
{
    public const string EVENT_TYPE = "UITaskChangeEvent";
    public int curTaskId;

    public UITaskChangeEvent(int curTaskId) : base(EVENT_TYPE)
    {
        this.curTaskId = curTaskId;
    }
}
