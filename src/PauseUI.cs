using UnityEngine;
using System.Collections;

// The pause panel of the run: continue (3, 2, 1, GO! on the HUD, then the run goes on) or back to the menu.
public class PauseUI : MonoBehaviour
{
    public const string Name = "PausePanel";
    public static PauseUI instance;
    public EnterPauseType enterType;

    void Awake()
    {
        instance = this;
    }

    public static void Show(EnterPauseType type)
    {
        UIManager.instance.ShowPanel(Name, UIManager.instance.GetTopPanelZ() + 10);
        instance.enterType = type;
    }

    public void OnContinue()
    {
        UIManager.instance.HidePanel(Name, false);
        if (enterType != EnterPauseType.PauseSuccess)
            return;
        if (GameRunUI.instance != null && GameRunUI.instance.gameObject.activeSelf)
        {
            GameRunUI.instance.ShowPauseTimeCount();
            GameRunUI.instance.StartCoroutine(CountDown());
        }
        else
        {
            LTUIInterface.instance.ResumeGame();
        }
    }

    // Each count shows for a second of real time (the run is stopped meanwhile).
    static IEnumerator CountDown()
    {
        for (int i = 0; i < 4; i++)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - start < 1f)
                yield return null;
            GameRunUI.instance.ShowPauseCountAni();
        }
    }

    public void OnBackMenu()
    {
        UIManager.instance.HidePanel(Name, false);
        LTUIInterface.instance.GotoMenuScene(() => GameObject.Find("Start").SendMessage("ZoomIn"));
    }
}
