/// <summary>
/// Names the diamond purchase panel and hides it through UIManager.
/// </summary>
public class BuyDiamondUI
{
    public const string Name = "BuyDiamondPanel";

    public static void Hide()
    {
        UIManager.instance.HidePanel(Name);
    }
}
