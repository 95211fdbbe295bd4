/// <summary>
/// GameEvent under its own type name carrying one flag, canCollection, for listeners.
/// </summary>
public class OnRewardCollectionTimeChanged : GameEvent
{
    public const string EVENT_TYPE = "OnRewardCollectionTimeChanged";
    public bool canCollection;

    public OnRewardCollectionTimeChanged(bool canCollection) : base(EVENT_TYPE)
    {
        this.canCollection = canCollection;
    }
}
