/// <summary>
/// Game event carrying the id of an upgraded role property under EVENT_TYPE.
/// </summary>
public class UI_RolePropertyUpgradeEvent : GameEvent
{
    public const string EVENT_TYPE = "RolePropertyUpgradeEvent";
    public int propertyId;

    public UI_RolePropertyUpgradeEvent(int propertyId) : base(EVENT_TYPE)
    {
        this.propertyId = propertyId;
    }
}
