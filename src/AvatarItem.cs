/// <summary>
/// Pairs an avatar id with the sprite name that draws it.
/// </summary>
public class AvatarItem
{
    public int id;
    public string spriteName;
}
