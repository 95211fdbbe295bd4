using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does: fresh saved data, the "Start" object, one frame.
public static class TestGame
{
    // Fresh saved data; past the novice tutorial unless a test asks for a new player.
    public static StartSceneCtrl Start(bool novice = false)
    {
        string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
        Environment.SetEnvironmentVariable("GAME_PREFS_FILE", prefs);
        StartSceneCtrl ctrl = Restart();
        if (!novice) GameDataManager.setVal(G_DataType.NOVICEPROCESS, 0);
        return ctrl;
    }

    // A second run of the program on the same saved data.
    public static StartSceneCtrl Restart()
    {
        Host.Reset();
        PlayerPrefs.Reload();
        StartSceneCtrl ctrl = new GameObject("Start").AddComponent<StartSceneCtrl>();
        Host.RunFrames(1);
        return ctrl;
    }

    public static GameObject Panel(string name)
    {
        return UIManager.instance.GetPanel(name);
    }

    public static T Panel<T>(string name) where T : Component
    {
        return Panel(name).GetComponent<T>();
    }

    public static bool IsOpen(string name)
    {
        GameObject panel = Panel(name);
        return panel != null && panel.activeSelf;
    }

    // Runs the onClick of the button at the path under the open panel, as a tap on it would.
    public static void Click(string panel, string path)
    {
        Panel(panel).transform.Find(path).gameObject.SendMessage("OnClick");
        Host.RunFrames(1);
    }

    public static string Label(string panel, string path)
    {
        return Panel(panel).transform.Find(path).GetComponent<UILabel>().text;
    }

    // The text of the alert tip that is showing, or null.
    public static string Alert()
    {
        GameObject alert = UIManager.instance.GetPanel("AlertTip");
        if (alert == null || !alert.activeSelf) return null;
        return alert.GetComponentsInChildren<UILabel>().Select(l => l.text).FirstOrDefault();
    }

    public static int Count(ItemID id)
    {
        return ItemManager.instance.GetItem(id).Count;
    }
}
