public class BuyCoinUI
{
    public const string Name = "BuyCoinPanel";

    public static void Hide()
    {
        UnityEngine.GameObject panel = UIManager.instance.GetPanel(Name);
        if (panel != null && panel.activeSelf)
        {
            UIManager.instance.HidePanel(Name);
        }
    }
}
