// Stand-in for NGUI: UISprite, a widget holding its sprite name and fill amount.
public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}
