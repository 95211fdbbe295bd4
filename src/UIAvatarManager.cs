using System.Collections.Generic;

// the avatars a player can choose for the competition; an unknown id shows the first
public class UIAvatarManager
{
    static List<AvatarItem> avatars;

    public static List<AvatarItem> GetAllAvatars()
    {
        if (avatars == null)
        {
            avatars = new List<AvatarItem>();
            for (int i = 0; i < 6; i++) avatars.Add(new AvatarItem { id = i, spriteName = "avatar_" + i });
        }
        return avatars;
    }

    public static AvatarItem GetAvatar(int id)
    {
        return GetAllAvatars().Find(a => a.id == id) ?? avatars[0];
    }
}
