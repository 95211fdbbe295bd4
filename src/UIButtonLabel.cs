using UnityEngine;

// a button's label; the iTunes channel shows the softer wording
public class UIButtonLabel : MonoBehaviour
{
    public UILabel label;

    public void BindData(string text, string iTunesText)
    {
        label.text = GameDataManager.getCurrentChannel() == GameChannel.UNTIL_CHANNEL_PLATFORM_iTunes ? iTunesText : text;
    }
}
