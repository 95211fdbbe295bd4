/*
 * Shows one reward tier: a single rank or a rank range as the label, and the tier's items in the
 * fixed node slots.
 */
using System.Collections.Generic;
using UnityEngine;

// one reward tier row: its ranks and items
public class UIActivityRewardItem : MonoBehaviour
{
    public UILabel labRank;
    public List<UIActivityRewardItemNode> nodes;

    public void BindData(ActivityRewardItem item)
    {
        labRank.text = item.fromRank == item.toRank ? "第" + item.fromRank + "名" : "第" + item.fromRank + "-" + item.toRank + "名";
        List<Item> items = item.getRewardItems();
        for (int i = 0; i < nodes.Count; i++)
        {
            // Slots beyond the item count are hidden, and items beyond the slot count are not
            // shown; for example, 2 items in 3 nodes hide the third node.
            nodes[i].rlContent.SetActive(i < items.Count);
            if (i < items.Count)
            {
                nodes[i].spLogo.spriteName = items[i].spriteName;
                nodes[i].labCount.text = "x" + items[i].Count;
            }
        }
    }
}
