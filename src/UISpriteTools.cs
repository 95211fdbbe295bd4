using UnityEngine;

public class UISpriteTools  {

    public static string GetQualitySprite(int quality)
    {
        return null;
    }
}
