/*
 * Show and Hide open and close the panel by name. Update rewrites both labels every frame from the
 * run score and the stored score to beat.
 */
using UnityEngine;

// The competition run's panel: the player's score against the score to beat.
public class UIActivityGamePanel : MonoBehaviour
{
    public const string Name = "ActivityGamePanel";
    public UILabel scoreLabel;
    public UILabel targetLabel;

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 0);
    }

    public static void Hide()
    {
        // Hide does nothing when there is no UIManager instance.
        if (UIManager.instance != null)
            UIManager.instance.HidePanel(Name, false);
    }

    void Update()
    {
        scoreLabel.text = LTUIInterface.instance.GetPlayerRunScore().ToString();
        targetLabel.text = GameDataManager.getVali(G_DataType.SELF_BEFORE_FIGHT).ToString();
    }
}
