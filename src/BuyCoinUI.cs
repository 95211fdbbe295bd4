/// <summary>
/// Names the coin purchase panel and hides it through UIManager.
/// </summary>
public class BuyCoinUI
{
    public const string Name = "BuyCoinPanel";

    public static void Hide()
    {
        UIManager.instance.HidePanel(Name);
    }
}
