/// <summary>
/// GameEvent under its own type name, carrying the upgraded equipment's EquipId.
/// </summary>
public class OnEquipmentUpgradeEvent : GameEvent
{
    public const string EVENT_TYPE = "OnEquipmentUpgradeEvent";
    public int EquipId;

    public OnEquipmentUpgradeEvent(int equipId) : base(EVENT_TYPE)
    {
        EquipId = equipId;
    }
}
