// Stand-in for NGUI: UILabel, a widget holding its text.
public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}
