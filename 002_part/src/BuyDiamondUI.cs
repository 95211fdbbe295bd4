public class BuyDiamondUI
{
    public const string Name = "BuyDiamondPanel";

    public static void Hide()
    {
        UnityEngine.GameObject panel = UIManager.instance.GetPanel(Name);
        if (panel != null && panel.activeSelf)
        {
            UIManager.instance.HidePanel(Name);
        }
    }
}
