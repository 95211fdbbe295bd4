/*
 * Creates panels from Resources/UI by name on first show, keeps them as children and reuses them
 * afterwards. Each show records the panel's depth and a rising show number, which GetTopPanel uses
 * to pick the panel drawn last. Hiding only deactivates a panel; only destroy removes it from
 * every map. The alert tip sits in the same panel map but GetTopPanel skips it, and Update hides
 * it two real-time seconds after its latest text.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    /// <summary>
    /// Prefabs cached by name, so each one is loaded only once.
    /// </summary>
    Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    Dictionary<string, GameObject> panels = new Dictionary<string, GameObject>();
    Dictionary<GameObject, int> depths = new Dictionary<GameObject, int>();
    Dictionary<GameObject, int> order = new Dictionary<GameObject, int>();
    int showCount;
    GameObject alertTip;
    float alertHideTime;

    void Awake()
    {
        instance = this;
    }

    public void ShowPanel(string name, int depth = 0)
    {
        GameObject panel;
        // The !panel test catches a destroyed Unity object still in the map, so that panel is
        // rebuilt.
        if (!panels.TryGetValue(name, out panel) || !panel)
        {
            GameObject prefab;
            if (!prefabs.TryGetValue(name, out prefab)) prefabs[name] = prefab = Resources.Load("UI/" + name) as GameObject;
            panel = Instantiate(prefab) as GameObject;
            panel.name = name;
            panel.transform.parent = transform;
            panels[name] = panel;
        }
        depths[panel] = depth;
        // Showing an open panel again gives it a new order, which lifts it above panels of equal
        // depth.
        order[panel] = ++showCount;
        panel.SetActive(true);
        // Only a UIPanel already on the root gets the depth; no panel is added and child widgets
        // are left as they are.
        SetDepth(depth, panel.transform, false, false);
    }

    public void HidePanel(string name, bool destroy = false)
    {
        GameObject panel;
        if (!panels.TryGetValue(name, out panel) || !panel) return;
        panel.SetActive(false);
        if (destroy)
        {
            panels.Remove(name);
            depths.Remove(panel);
            order.Remove(panel);
            Destroy(panel);
        }
    }

    public GameObject GetPanel(string name)
    {
        GameObject panel;
        return panels.TryGetValue(name, out panel) && panel ? panel : null;
    }

    // the active panel drawn last (highest depth, then the latest shown); the alert tip is no panel
    public GameObject GetTopPanel()
    {
        GameObject top = null;
        foreach (GameObject p in panels.Values)
        {
            if (!p || !p.activeSelf || p == alertTip) continue;
            // For example, with depths 10 and 10 and orders 3 and 5, the panel shown fifth wins,
            // and a panel at depth 20 would beat both.
            if (top == null || depths[p] > depths[top] || depths[p] == depths[top] && order[p] > order[top]) top = p;
        }
        return top;
    }

    public int GetTopPanelZ()
    {
        GameObject top = GetTopPanel();
        // Returns 0 when no panel is active.
        return top == null ? 0 : depths[top];
    }

    public void showAlertTip(string text)
    {
        if (!alertTip)
        {
            alertTip = Instantiate(Resources.Load("UI/AlertTip")) as GameObject;
            alertTip.name = "AlertTip";
            alertTip.transform.parent = transform;
            panels["AlertTip"] = alertTip;
        }
        alertTip.SetActive(true);
        // The text goes to the first UILabel under the tip.
        alertTip.GetComponentsInChildren<UILabel>()[0].text = text;
        // Uses real time, so the tip hides even when Time.timeScale is 0; each new text restarts
        // the two seconds.
        alertHideTime = Time.realtimeSinceStartup + 2f;
    }

    void Update()
    {
        if (alertTip && alertTip.activeSelf && Time.realtimeSinceStartup >= alertHideTime) alertTip.SetActive(false);
    }

    // depth of the panel on t (added when addPanel) and, with children, of every widget under it
    public static void SetDepth(int depth, Transform t, bool addPanel, bool children)
    {
        UIPanel panel = t.GetComponent<UIPanel>();
        if (panel == null && addPanel) panel = t.gameObject.AddComponent<UIPanel>();
        if (panel != null) panel.depth = depth;
        if (!children) return;
        // GetComponentsInChildren also includes a widget on t itself.
        foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>()) w.depth = depth;
    }
}
