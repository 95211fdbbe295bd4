/*
 * Shows the reward panel: a scrolling list of every rank-range reward, the player's own rank with
 * the reward it earns, and the collection countdown and button. Show opens the panel through
 * UIManager and fills it in ShowPage. ShowPage rebuilds the list nodes from
 * UIActivityRewardManager and looks up the player's own reward by the rank held in
 * UIActivityManager. OnCollection asks the SDK to collect, grants the returned items and restarts
 * the countdown. OnClose destroys the nodes, runs the close callback and stops the timer's
 * listener.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

//活动的奖励界面
public class UIActivityRewardPanel : MonoBehaviour {

    private const string Name = "ActivityRewardPanel";
    /// <summary>
    /// Set in Awake. The static Show calls through it, so the panel must have woken before Show is
    /// used.
    /// </summary>
    private static UIActivityRewardPanel instance;

    public List<UIActivityRewardItemNode> selfRewardNodes;
    public UILabel labMyRank;
    public UILabel labTime;
    public UILabel labButton;
    public GameObject nodeModel;
    public Transform DragPanel;
    public UIGrid grid;
    /// <summary>
    /// Nodes from the last ShowPage; the array's length also sets ScrollUp's upper limit.
    /// </summary>
    private GameObject[] rankItemList;
    private UIPanel panel;
    private SpringPanel sPane;

    public UIActivityRewardTime timeClock;
    private CallBack_Void_B onCloseCallback;

    private void Awake() {
        instance = this;
        sPane = DragPanel.GetComponent<SpringPanel>();
        panel = DragPanel.GetComponent<UIPanel>();
    }

    public static void Show(CallBack_Void_B callback, int depth = 0) {
        // A depth of zero or less places the panel 100 above the current top panel.
        if (depth <= 0) {
            depth = UIManager.instance.GetTopPanelZ() + 100;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(callback);
    }

    private void ShowPage(CallBack_Void_B callback) {
        onCloseCallback = callback;
        timeClock.Init();
        // Scroll position, clip offset and spring target go back to zero, so each showing starts
        // at the top of the list.
        DragPanel.transform.localPosition = Vector3.zero;
        DragPanel.transform.GetComponent<UIPanel>().clipOffset = Vector3.zero;
        DragPanel.GetComponent<SpringPanel>().target = Vector3.zero;
        DestroyRankItem();
        List<ActivityRewardItem> items = UIActivityRewardManager.Instance.GetAllRewards(); 
        timeClock.Show(UIActivityManager.Instance.GetSelfRankData() == null ? false : true);
        int count = items.Count;
        rankItemList = new GameObject[count];
        ActivityRewardItem item;
        for (int i = 0; i < count; i++) {
            item = items[i];
            // One node per reward, cloned from nodeModel under the grid and named "reward_0",
            // "reward_1" and so on.
            GameObject go = (GameObject)Object.Instantiate(nodeModel);
            rankItemList[i] = go;
            go.name = "reward_" + i;
            go.SetActive(true);
            go.transform.parent = grid.transform;
            go.transform.localScale = Vector3.one;
            UIActivityRewardItem itemView = go.GetComponent<UIActivityRewardItem>();
            itemView.BindData(item);
        }
        grid.repositionNow = true;
        grid.Reposition();
        DragPanel.gameObject.SetActive(false);
        DragPanel.gameObject.SetActive(true);
        //自身的排名
        // With no own rank data the player counts as not ranked.
        ActivityRankItem selfData = UIActivityManager.Instance.GetSelfRankData();
        int rank = selfData == null ? 99999999 : selfData.rank;
        ActivityRewardItem selfReward = UIActivityRewardManager.Instance.GetPrefectReward(rank);
        // Only as many items as both the reward and the node row can hold are drawn; any extra
        // items are not shown.
        int limit = Mathf.Min(selfReward.getRewardItems().Count, selfRewardNodes.Count);
        int k = 0;
        UIActivityRewardItemNode node;
        Item rewardItem;
        for(; k < limit; k++){
            rewardItem = selfReward.getRewardItems()[k];
            node = selfRewardNodes[k];
            node.rlContent.SetActive(true);
            if (rewardItem.itemId <= 0) {
                node.spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
                node.labCount.text = "-";
            }
            else {
                node.spLogo.spriteName = rewardItem.spriteName;
                node.labCount.text = "x" + rewardItem.Count;
            }
        }

        // This is a reference comparison, so only the fallback object counts as no reward. For
        // example, a reward with 2 items and 4 nodes leaves nodes 2 and 3 hidden. The fallback has
        // no items, so all 4 nodes show the coin with a dash.
        bool validReward = selfReward != UIActivityRewardManager.Instance.EMPTY_REWARD;
        limit = selfRewardNodes.Count;
        for(; k < limit; k++){
            node = selfRewardNodes[k];
            if(validReward){
                node.rlContent.SetActive(false);
            }else{
                node.rlContent.SetActive(true);
                node.spLogo.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
                node.labCount.text = "-";
            }
        }

        labMyRank.text = rank == 99999999 ? "暂无" : "" + rank;
    }

    public void DestroyRankItem() {
        if (rankItemList != null) {
            for (int i = 0; i < rankItemList.Length; i++) {
                Destroy(rankItemList[i]);
            }
            rankItemList = null;
        }
    }

    public void ScorllDown() {
        // Each press moves the spring target two rows, e.g. 200 when cellHeight is 100, and is
        // clamped at 0 at the top of the list.
        Vector3 pos =  sPane.target- new Vector3(0,grid.cellHeight * 2, 0);
        if (pos.y < 0) {
            pos.y = 0;
        }
        sPane.target = pos;
        // Enabling the SpringPanel starts its move toward the new target.
        sPane.enabled = true;
    }

    public void ScrollUp() {
        Vector3 pos = sPane.target + new Vector3(0,grid.cellHeight * 2, 0);
        // Highest scroll offset is the total row height minus the visible clip height, e.g. 20
        // rows × 100 − 600 = 1400.
        // Rows that all fit in the clip region leave no room to scroll: the highest offset is 0.
        int maxY = (int)Mathf.Max(0, grid.cellHeight * rankItemList.Length - panel.finalClipRegion.w);
        if (pos.y > maxY) {
            pos.y = maxY;
        }
        sPane.target = pos;
        sPane.enabled = true;
    }

    //关闭
    public void OnClose() {
        DestroyRankItem();
        if(onCloseCallback != null){
            onCloseCallback.Invoke(true);
        }
        timeClock.Hide();
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnCollection() {
        if (UIActivityRewardManager.Instance.CanCollection) {
            // Listeners are told that collection is off before the SDK request goes out.
            GameEventDispatcher.dispatcherEvent("OnRewardCollectionTimeChanged", new OnRewardCollectionTimeChanged(false));
            UIManager.instance.showAlertTip("请稍等");
            AldeniaManager.instance.aldeniaSDK.CollectionCompetitionReward((result) => {
                // An empty reply grants nothing and shows nothing beyond the wait tip.
                if (!string.IsNullOrEmpty(result)) {
                    JsonData jd = JsonMapper.ToObject((result));
                    if (AldeniaSDK.isJsonHasKey(jd, "getRewardTime")) {
                        long rewardTime = long.Parse(jd["getRewardTime"].ToString());
                        // A negative time ends the handler: no items are granted and the countdown
                        // is left as it was.
                        if (rewardTime < 0) {
                            return;
                        }
                        // The reply's time to the next collection restarts the countdown.
                        UIActivityRewardManager.Instance.NextRewardTime = rewardTime;
                    }
                    // The reply itself is read as a reward, so it must carry "id", "num" and
                    // "reward" in the form Parse expects.
                    ActivityRewardItem reward = UIActivityRewardManager.Parse(jd );
                    string rewardText = "";
                    List<Item> items = reward.getRewardItems();
                    int itemCount = items.Count;
                    Item item;
                    for (int i = 0; i < itemCount; i++) {
                        item = items[i];
                        // Only items with a positive id are granted and listed, one "name x count"
                        // line each. If there are none, no tip is shown.
                        if (item.itemId > 0) {
                            ItemManager.instance.AddItem(item.itemId, item.Count);
                            rewardText = rewardText + item.name + " x " + item.Count + "\n";
                        }
                    }
                    if (!string.IsNullOrEmpty(rewardText)) {
                        UIManager.instance.showAlertTip("恭喜你获得 " + rewardText);
                    }
                }
            });
        }
        else {
            UIManager.instance.showAlertTip("暂时不可领取");
        }
    }

    public void ShowRank() {
        // Opens the rank panel with no close callback at a fixed depth of 2100.
        UIActivityRankPanel.Show(null, 2100);
    }
}
