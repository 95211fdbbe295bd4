/*
 * Builds a paged store grid from the parsed store items and sends each button to a currency
 * purchase or a power-up purchase. Awake loads the item list and indexes it by ID. Start counts
 * pages of six and creates one node per item, naming each "good" plus its 1-based position.
 * BuyGood and BuyProp later read that number back from the name to pick what to buy. Paging
 * springs DragPanel to -660 units per page, and Update keeps the panel's clip window in step.
 * showDoubleCoin pays coins along a curve and blocks OnClose while it runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class StoreUI : MonoBehaviour {

    /// <summary>
    /// Scroll distance per page: UpdateGoods and AdjustIconsAfterDrag target x = -660 × page, so
    /// page 2 rests at -1320.
    /// </summary>
    float iconwidth = 660;
    public Transform DragPanel;
    /// <summary>
    /// Multiplier on width for the x gap between pages of six in OnInitStoreUI. With the default 2
    /// and width 315, each page starts 630 units further right.
    /// </summary>
    public float pageWidth = 2;
    /// <summary>
    /// Page now shown, counted from 0. NextBtnClick and PreBtnClick keep it between 0 and ColumnNum
    /// - 1.
    /// </summary>
    public int curColumnId = 0;
    int preColumnId = 0;
    /// <summary>
    /// Page count, set in Start from the number of items.
    /// </summary>
    int ColumnNum;
    //购买双倍珍珠的按钮
    public UIButton doubleCoinButton;
    public UILabel doubleCoinPriceLabel;
    
    private List<StoreItemModel> listItems;
    /// <summary>
    /// Items by position: entry i holds the item whose ID is i + 1, or null when no item has that
    /// ID.
    /// </summary>
    private StoreItemModel[] infos;
    /// <summary>
    /// Nodes made by OnInitStoreUI, in item order. DestroyRankItem destroys them and sets this back
    /// to null.
    /// </summary>
    private GameObject[] storeItemList;
    public Transform parentTransform;
    public Transform upPos;
    public static StoreUI instance;
    public GameObject newPlayerGif;

    /// <summary>
    /// Grid cell size: columns inside a page are 315 apart and rows are 230 apart.
    /// </summary>
    int width = 315;
    int height = 230;

    /// <summary>
    /// Page picked by DragIcon from the drag position, and the one picked before it.
    /// AdjustIconsAfterDrag copies curBoxId into curColumnId.
    /// </summary>
    int preBoxId, curBoxId;

    /// <summary>
    /// Fills infos before Start reads its length. An item whose ID lies outside 1 to Count is not
    /// placed, and any ID in that range with no item leaves its slot null.
    /// </summary>
    void Awake() {
        instance = this;
        ParserUtil parser = new ParserUtil();
        listItems = parser.parserStoreItems();
        infos = new StoreItemModel[listItems.Count];
        for (int i = 0; i < listItems.Count; i++) {
            infos[i] = GetItemModel(i);
        }
    }
    void OnEnable() {
    }

    /// <summary>
    /// Always true and ignores writes, so the power-up nodes at positions 8 to 10 stay active.
    /// </summary>
    bool IsShowPropInStore{
        get {
            return true;
        }
        set {
            
        }
    }

    void Start() {
        
        // Rounded up, so 6 items give 1 column and 7 items give 2.
        ColumnNum = (infos.Length + 5) / 6;
        
        OnInitStoreUI();

        RefreshNewPlayerGif();

    }

    public void ShowNewPlayerGif() {
        // Opens the gift panel 500 depth above the current top panel so it draws over the store.
        int depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel("PropGiftPanel", depth);
    }

    public void RefreshNewPlayerGif() {
        // The new-player gift is shown only when the UI flag is on, each SDK and channel check
        // here is false and the player has made no charge yet. Otherwise it is hidden.
        if (LTUIInterface.instance.UINewPlayerGifFirst && !PaymentManager.instance.paymentSdk.isCTCard() && !AldeniaManager.instance.aldeniaSDK.IsCX() && PaymentManager.instance.getChargeCount() <= 0 && GameDataManager.getCurrentChannel() != GameChannel.CI) {
            Debug.Log("未买新手不是电信卡");
            newPlayerGif.SetActive(true);
        } else {
            newPlayerGif.SetActive(false);
        }
    }

    /// <summary>
    /// State shared with showDoubleCoin. upTime is the curve time from 0 to 1, target is the full
    /// payout and cur is the running total at the last step. canClose is false while the payout
    /// runs.
    /// </summary>
    float upTime = 0;
    int target = 50000;
    int cur = 0;
    bool canClose = true;

    void Update() {
        // The clip offset is set to the opposite of the panel's x each frame, so the clipped
        // window stays put on screen while DragPanel slides and only the items move.
        DragPanel.GetComponent<UIPanel>().clipOffset = new Vector2(- DragPanel.localPosition.x, 0);
    }

    public void NextBtnClick() {
        // Moves one page right unless already on the last page. The spring runs either way, so a
        // click on the last page just settles the panel back onto it.
        if (curColumnId < ColumnNum - 1) {
            preColumnId = curColumnId;
            curColumnId++;
            UpdateGoods();

        } else {
            UpdateGoods();
        }
    }

    public void PreBtnClick() {

        // Mirrors NextBtnClick but stops at page 0.
        if (curColumnId > 0) {
            preColumnId = curColumnId;
            curColumnId--;
            UpdateGoods();
        } else {
            UpdateGoods();
        }

    }

    private void UpdateGoods() {
        // Stops any pending invokes on the SpringPanel, retargets it to x = -660 × curColumnId and
        // enables it so it animates there. For example, page 1 gives -660.
        DragPanel.GetComponent<SpringPanel>().CancelInvoke();
        DragPanel.GetComponent<SpringPanel>().target = new Vector3(-iconwidth * curColumnId, 0, 0);
        DragPanel.GetComponent<SpringPanel>().enabled = true;
    }

    private StoreItemModel GetItemModel(int id) {
        // Linear search for the item with ID id + 1. With duplicate IDs the first in list order
        // wins, and null comes back when none matches.
        for (int i = 0; i < listItems.Count; i++) {
            if (listItems[i].ID == id+1) {
                return listItems[i];
            }
        }
        return null;
    }



    void OnInitStoreUI() {

        // Clears nodes from an earlier build so a repeat call does not stack duplicates.
        DestroyRankItem();

        if (infos != null) {

            StoreItemModel info = null;

            // One prefab copy is made per entry of infos, but each node's data is read from
            // listItems in parse order.
            GameObject item = Resources.Load("UI/StoreItem", typeof(GameObject)) as GameObject;
            storeItemList = new GameObject[infos.Length];
            for (int i = 0; i < infos.Length; i++) {

                info = listItems[i];

                GameObject node = (GameObject)Instantiate(item);
                storeItemList[i] = node;

                // The "good" prefix is four characters, so BuyGood and BuyProp use Substring(4) to
                // recover this 1-based number.
                node.name = "good" + (i + 1);
                node.SetActive(true);

                node.transform.parent = parentTransform.transform;


                // Each page holds six items in two columns and three rows. For example, with i = 7
                // and the defaults: page 7 / 6 = 1 adds 630 and column 7 % 2 = 1 adds 315, so x =
                // upPos.x + 945. Row (7 % 6) / 2 = 0 leaves y = upPos.y.
                float x_pos = upPos.localPosition.x + i / 6 * pageWidth * width + i%2 * width;
                int row = (i % 6) / 2;
                float y_pos = upPos.localPosition.y - row * height;
                node.transform.localPosition = new Vector3(x_pos, y_pos, 0);
                node.transform.localScale = Vector3.one;

                node.transform.FindChild("icon").GetComponent<UISprite>().spriteName = info.bigIconName;
                node.transform.FindChild("icon").GetComponent<UISprite>().MakePixelPerfect(); 
				// The item with ID 1 keeps a reference to its price label in doubleCoinPriceLabel.
				if (info.ID == 1)
                {
                    doubleCoinPriceLabel = node.transform.FindChild("Button/Label").GetComponent<UILabel>();
                }
                node.transform.FindChild("Label").GetComponent<UILabel>().text = info.description ?? "";
                node.transform.FindChild("Button/Label").GetComponent<UILabel>().text = info.price;

                // An item with a small icon name shows that name in smallIcon, hides the main
                // label and moves the description into numLabel. With an empty name, smallIcon and
                // numLabel are hidden instead.
                if (info.smallIconName.Length>0)
                {
                    node.transform.FindChild("smallIcon").GetComponent<UILabel>().text = info.smallIconName;
                    node.transform.FindChild("Label").gameObject.SetActive(false);
                    node.transform.FindChild("numLabel").GetComponent<UILabel>().text = info.description;
                }
                else
                {
                    node.transform.FindChild("smallIcon").gameObject.SetActive(false);
                    node.transform.FindChild("numLabel").gameObject.SetActive(false);
                }
                // A non-empty button icon name swaps the plain price label for the icon plus
                // buttonLabel, which also shows the price.
                if (info.buttonIconName.Length>0)
                {
                    node.transform.FindChild("Button/buttonIcon").gameObject.SetActive(true);
                    node.transform.FindChild("Button/buttonIcon").GetComponent<UISprite>().spriteName = info.buttonIconName;
                    node.transform.FindChild("Button/buttonLabel").gameObject.SetActive(true);
                    node.transform.FindChild("Button/buttonLabel").GetComponent<UILabel>().text = info.price;
                    node.transform.FindChild("Button/Label").gameObject.SetActive(false);
                }
                UIButton storeBtn = node.transform.FindChild("Button").GetComponent<UIButton>();

                // Items 0 to 7 buy currency through BuyGood and items 8 to 10 buy power-ups
                // through BuyProp; items from index 11 up get no click handler.
                if (i <= 7)
                {
                    // node is declared inside the loop body, so each lambda captures its own node
                    // rather than the last one.
                    storeBtn.onClick.Add(new EventDelegate(() =>
                    {
                        Debug.Log(UIButton.current.name);
                        BuyGood(node);
                    }));
                }
				

                if (i > 7 && i < 11)
                {
                    //道具
                    if (IsShowPropInStore)
                    {
                        node.SetActive(true);
                    }else
                    {
                        node.SetActive(false);
                    }

                    storeBtn.onClick.Add(new EventDelegate(() =>
                    {
                        Debug.Log(UIButton.current.name);
                        BuyProp(node);
                    }));
                }
                
            }
        }
    }

    /// <summary>
    /// Destroys every node built by OnInitStoreUI. Once the array is set to null, a second call
    /// does nothing.
    /// </summary>
    public void DestroyRankItem() {
        if (storeItemList != null) {
            for (int i = 0; i < storeItemList.Length; i++) {
                Destroy(storeItemList[i]);
            }
            storeItemList = null;
        }
    }

    void DragIcon() {
        int column;
        if (DragPanel.localPosition.x > 0) {
            column = 0;
        } else {
            // Rounds the drag position to the nearest page. For example, x = -1000 gives (-1000 +
            // 330) / 660 ≈ -1.02, floored to -2, so page 2, whose rest x of -1320 is nearer than
            // -660. A positive x means the panel is dragged past the first page, so it counts as
            // page 0.
            column = (Mathf.Abs(Mathf.FloorToInt((DragPanel.localPosition.x + iconwidth * 0.5f) / iconwidth)));
        }
        // Caps the result at the last page.
        column = column > ColumnNum - 1 ? ColumnNum - 1 : column;
        if (column != curBoxId) {
            preBoxId = curBoxId;
            curBoxId = column;
        }

    }

    void AdjustIconsAfterDrag() {
        // Commits the page found by DragIcon and springs the panel to it, the same way UpdateGoods
        // does.
        if (curColumnId != curBoxId) {
            preColumnId = curColumnId;
            curColumnId = curBoxId;
        }
        DragPanel.GetComponent<SpringPanel>().CancelInvoke();
        DragPanel.GetComponent<SpringPanel>().target = new Vector3(-iconwidth * curColumnId, 0, 0);
        DragPanel.GetComponent<SpringPanel>().enabled = true;
    }

    public AnimationCurve aniCurve;

    public GameObject doubleCoinObj;
    public UISprite coinObj;
    public GameObject goldIcon;

    public void ShowCoinAnim(){
        StartCoroutine("showDoubleCoin");
    }

    int pre = 0;
    int add = 0;
    int total = 0;
    float p = 0;

    /// <summary>
    /// Adds up to target coins over 200 steps of 0.005, paying out only the difference from the
    /// last step so the total follows the curve. pre and total start again from 0 on each run.
    /// </summary>
    IEnumerator showDoubleCoin(){
        // Blocks OnClose until the payout loop ends.
        canClose = false;

        doubleCoinObj.SetActive(true);

        coinObj.gameObject.SetActive(true);

        // Converts the gold icon's world position into the coin sprite's parent space so the 0.1 s
        // tween moves the coin onto the icon.
        Vector3 pos = coinObj.parent.transform.InverseTransformPoint(goldIcon.transform.position);
        TweenPosition coinTween = TweenPosition.Begin(coinObj.gameObject, 0.1f, pos);
        coinTween.style = UITweener.Style.Once;

        upTime = 0;
        pre = 0;
        total = 0;

        while (upTime < 1){
            upTime+=0.005f;
            // Clamp01 keeps each running total between 0 and target. For example, if the curve
            // reads 0.5 here, cur = 25000, and with pre at 24000 this step adds 1000 coins. A
            // curve that falls between steps gives a negative add.
            p = Mathf.Clamp01(aniCurve.Evaluate(upTime));
            cur = Mathf.FloorToInt(target * p);
            add = cur - pre;
            pre = cur;
            total = total + add;
            ItemManager.instance.AddItem(ItemID.Coin, add);
            // Each step waits 0.01 s of scaled time, so the roughly 200 steps take no less than
            // about two seconds.
            yield return new WaitForSeconds(0.01f);

        }
        Debug.Log(total);
        canClose = true;
        cur = 0;
        
       
        doubleCoinObj.SetActive(false);

        coinObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ignored while showDoubleCoin runs. onClose hides the store without that check.
    /// </summary>
    public void OnClose() {

        if (canClose) onClose();
    }

    public void onClose() {

        UIManager.instance.HidePanel("StorePanel", false);
    }

    public void BuyGood(GameObject good){

		// The position number from the name minus 1 indexes ids and nums. For example, "good3"
		// gives index 2, which is 180 Diamond, and "good5" gives index 4, which is 10000 Coin. A
		// pay intent is logged before the purchase starts.
		if(ids[int.Parse(good.name.Substring(4)) - 1] == ItemID.Toy && ItemManager.instance.GetItem(ItemID.Toy).Count > 0){
		}else{
			LogSender.SaveIntentPayInfo(PayReason.STORE, (int)ids[int.Parse(good.name.Substring(4)) - 1], -1, 12, PayPos.PAY_POS, "");
			if(ids[int.Parse(good.name.Substring(4)) - 1] == ItemID.Toy){
				PaymentManager.instance.StartBuyItem(101, ids[int.Parse(good.name.Substring(4)) - 1], nums[int.Parse(good.name.Substring(4)) - 1]);
			}else{
				PaymentManager.instance.StartBuyItem(100, ids[int.Parse(good.name.Substring(4)) - 1], nums[int.Parse(good.name.Substring(4)) - 1]);
			}
		}
    }

    #region Porp

    /// <summary>
    /// Item type and amount per store position, matched by index with nums. Only positions 0 to 7
    /// reach BuyGood, because only those nodes get its handler.
    /// </summary>
    private ItemID[] ids = new ItemID[]{
        ItemID.Diamond, ItemID.Diamond, ItemID.Diamond, ItemID.Diamond,
        ItemID.Coin, ItemID.Coin, ItemID.Coin, ItemID.Coin, ItemID.Coin};

   private int[] nums = new int[]{
        20, 70, 180, 600,
        10000, 30000, 60000, 150000, 500000};


    public void BuyProp(GameObject prop) {
        Debug.Log(prop.name);
        // Uses the same 1-based number as BuyGood. Nodes 9, 10 and 11 (positions 8 to 10) map to
        // power-ups, and any other number returns before any payment.
        int id = int.Parse(prop.name.Substring(4));
        PropType type = PropType.DoubleCoin;
        switch (id) {
            case 9:
                type = PropType.Shield;
                break;
            case 10:
                type = PropType.StartRideShark;
                break;
            case 11:
                type = PropType.Magnet;
                break;
            default:
                return;
        }
        LTUIInterface.instance.PayBuyPropInStore(type, PayPos.PAY_POS);
    }

    #endregion
}
