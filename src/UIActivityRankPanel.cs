/*
 * Shows the competition rank. Show opens the panel and draws at once when UIActivityManager
 * already has data; otherwise ShowPage runs as the fetch callback. ShowPage destroys the old rows,
 * clones nodeModel once per rank, repositions the grid and binds the player's own row.
 */
using System.Collections.Generic;
using UnityEngine;

// the competition rank: the top players and the player's own row
public class UIActivityRankPanel : MonoBehaviour
{
    const string Name = "ActivityRankPanel";
    static UIActivityRankPanel instance;

    public UIGrid grid;
    public GameObject nodeModel;
    public UIRankItemUI selfItem;
    List<GameObject> rows = new List<GameObject>();
    CallBack_Void_B onCloseCallback;

    void Awake()
    {
        instance = this;
    }

    public static void Show(CallBack_Void_B callback, int depth)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.onCloseCallback = callback;
        if (UIActivityManager.Instance.HaveData()) instance.ShowPage(true);
        else UIActivityManager.Instance.GetActivityRankData(instance.ShowPage);
    }

    void ShowPage(bool result)
    {
        // Old clones are removed first so that repeated shows don't stack rows.
        foreach (GameObject row in rows) Destroy(row);
        rows.Clear();
        List<ActivityRankItem> ranks = UIActivityManager.Instance.GetRanks();
        // A null rank list draws no rows but still binds the player's own row.
        for (int i = 0; ranks != null && i < ranks.Count; i++)
        {
            GameObject go = NGUITools.AddChild(grid.gameObject, nodeModel);
            go.name = "rank_" + i;
            // Each clone is switched on explicitly.
            go.SetActive(true);
            go.GetComponent<UIRankItemUI>().BindData(ranks[i]);
            rows.Add(go);
        }
        grid.Reposition();
        selfItem.BindData(UIActivityManager.Instance.GetSelfRankData());
    }

    public void OnClose()
    {
        // The callback always gets true and runs before the panel hides.
        if (onCloseCallback != null) onCloseCallback(true);
        UIManager.instance.HidePanel(Name, false);
    }
}
