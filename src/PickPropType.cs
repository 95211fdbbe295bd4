/// <summary>
/// Pickup kinds numbered 0 to 4, from Magnet through SkillItem.
/// </summary>
public enum PickPropType
{
    Magnet=0,
    Flyer=1,
    Shield = 2,
    PetItem = 3,
    SkillItem=4
}
