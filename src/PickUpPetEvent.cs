using UnityEngine;

/// <summary>
/// 点击精灵蛋
/// </summary>
public class PickUpPetEvent : GameEvent
{
    /// <summary>
    /// Tag passed to the base event, presumably what listeners match on.
    /// </summary>
    public const string Evt_Tag = "PickUpPetEvent";
    public int petId;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="petId"></param>
    public PickUpPetEvent(int petId)
        : base(Evt_Tag)
    {
        this.petId = petId;
    }
}
