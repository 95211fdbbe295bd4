/*
 * Drives the pet selection page for five pets (ids 0 to 4), with the pet model shown in the start
 * scene. Show opens the panel and picks a starting pet. The A and D keys, horizontal swipes and
 * the arrow buttons then step through the pets with wrap-around, and each step goes through
 * SetPetChoice, which loads the pet's data and pay config and redraws. Buying or summoning a pet
 * not yet owned goes through CallPet, which spends fragments, coin or diamonds, or starts a
 * payment whose callback retries CallPet. Item-count and upgrade events refresh the page while it
 * is set up.
 */
using System;
using UnityEngine;
using GameData;

public class PetChooseUI : MonoBehaviour
{
    public const string Name = "PetChoosePanel";

    public StartSceneCtrl sceneCtrl;
    public UILabel feedBtnLabel;
    public UILabel skillInfo;
    public UILabel buffInfo;
    public UILabel petName;
    public UILabel petLevel;
    /// <summary>
    /// One indicator per pet, indexed by pet id; RefreshNodes walks the whole array and reads pet
    /// data for each index.
    /// </summary>
    public UISprite[] nodes;
    public GameObject payInfo;

    /// <summary>
    /// Obtained in ShowPage; SetPetChoice and RefreshNodes use it, so ShowPage must run before
    /// them.
    /// </summary>
    private PetManager pmr;
    private PetAttribute petAttribute;
    private Item petItem;
    /// <summary>
    /// Id of the pet now shown, kept within 0 to 4 by the step methods.
    /// </summary>
    private int petId = 0;

    /// <summary>
    /// Vector2.zero means no start point has been recorded yet for the current touch.
    /// </summary>
    private Vector2 touchStart = Vector2.zero;
    private Vector2 mouseUp = Vector2.up;
    /// <summary>
    /// Limit on the cosine between the swipe and straight up: below 0.6 in size, the swipe is more
    /// than about 53 degrees away from vertical and counts as horizontal.
    /// </summary>
    private float angleValue = 0.6f;
    /// <summary>
    /// Minimum horizontal travel, in screen pixels, before a swipe switches pets.
    /// </summary>
    private float length = 20f;
    /// <summary>
    /// Allows one switch per touch: it is cleared after a switch and set again only once every
    /// finger is lifted.
    /// </summary>
    private bool swipeArmed = false;
    public static PetChooseUI instance;//单例
    /// <summary>
    /// False when the pay config has no coin, diamond or money price; the pet can then only be
    /// bought with fragments.
    /// </summary>
    private bool canBuy = true;
    /// <summary>
    /// Id of the pet whose model was last built; -1 makes the first RefreshModel always build one.
    /// </summary>
    private int prePetID = -1;

    private PayConfigItem payConfig;//如果有
    public static void Show() {
        // The panel is shown first, so instance must already point at its component when ShowPage
        // runs.
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage();
    }
    private void ShowPage() {
        pmr = PetManager.SharedPetManager();
        petItem = pmr.GetPetItem(0);
        // Pet 0 is checked: if it is owned, the page opens on a random pet from 0 to 4 (the int
        // Range excludes 5), otherwise on pet 0.
        if (petItem.Count > 0)
		{
      		petId = UnityEngine.Random.Range(0, 5);//随机
		}
        else
        {
            petId = 0;
        }
        sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
        SetPetChoice(petId);
    }
    private void Update() {
        // Input is read only while this panel is on top, so keys and swipes do nothing under
        // another panel.
        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            return;
        }
        SlideMonitor();
    }

    private void SlideMonitor() {
        if (Input.GetKeyDown(KeyCode.A))
        {
            PreBtnClick();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            NextBtnClick();
        }
        // With no touch the start point clears and a new swipe is allowed; with one touch, the
        // first frame records the start and later frames test the offset.
        int touchcount = Input.touchCount;
        if (touchcount == 0) {
            touchStart = Vector2.zero;
            swipeArmed = true;
        }
        else if (touchcount == 1 && swipeArmed) {
            Debug.Log("TOUCH1111 : " );
            var touch = Input.GetTouch(0);
            if (touchStart != Vector2.zero) {

                var touchPos = touch.position;
                // The direction is normalized, so the dot product with straight up is the cosine
                // of the angle from vertical.
                var cosine = Vector2.Dot(mouseUp, (touchPos - touchStart).normalized);
                if (cosine > -angleValue && cosine < angleValue) {
                    // Example: start x 300, now x 270, travel 30 ≥ 20, so a leftward swipe goes to
                    // the next pet.
                    if (touchStart.x - touchPos.x >= length) {
                        Debug.Log("left!!!!!" + (touchStart.x - touchPos.x));
                        NextBtnClick();
                        swipeArmed = false;
                        return;
                    }
                    else if (touchPos.x - touchStart.x >= length) {
                        Debug.Log("right!!!!!" + (touchPos.x - touchStart.x));
                        PreBtnClick();
                        swipeArmed = false;
                        return;
                    }
                    else {
                    }
                }
                else {
                }
            }
            else
            {
                touchStart = touch.position;
            }
        }
    }
    private void OnEnable() {

    }

    public void OnClose()
    {
        GameObject.Find("Start").SendMessage("LookXiaoxinFromPet");
        UIManager.instance.HidePanel(Name);
        // No pet on the boat (-1) is treated as pet 0. If the previewed pet differs, the boat
        // pet's model is rebuilt before leaving, and the hidden page follows it so that a refresh
        // does not bring the previewed pet back.
        int petId = PetManager.SharedPetManager().m_OnBoatPetId == -1 ? 0 : PetManager.SharedPetManager().m_OnBoatPetId;
        if (petId != this.petId)
        {
            prePetID = this.petId = petId;
            sceneCtrl.CreatePet(petId);
        }
        RolesUI.Show(-1, 0);
    }
    public void PreBtnClick() {
        // Steps back and wraps: 0 goes to 4, 3 goes to 2, and any id outside 0 to 4 also goes to
        // 4.
        if (petId <= 0 || petId > 4)
        {
            SetPetChoice(4);
        }
        else {
            SetPetChoice(petId - 1);
        }
    }
    public void NextBtnClick() {
        // Steps forward and wraps: 4 goes to 0, 1 goes to 2, and any id outside 0 to 4 also goes
        // to 0.
        if (petId < 0 || petId >= 4)
        {
            SetPetChoice(0);
        }
        else {
            SetPetChoice(petId + 1);
        }
    }

    private void SetPetChoice(int petId) {
        MusicManager.instance.PlaySelectPet(petId);
        this.petId = petId;
        // Attribute, item and pay config are loaded together so canBuy and Refresh see the same
        // pet.
        petAttribute = pmr.GetPetAttribute(petId);
        petItem = pmr.GetPetItem(petId);
        payConfig = PayConfigManager.getPayConfig(petAttribute.m_Config.payConfigId);
        // canBuy is false only when all three prices are zero or less; RefreshPage and CallPet
        // then take the fragment path.
        canBuy = !(payConfig.priceInCoin <= 0 && payConfig.priceInDiamond <= 0 && payConfig.priceInMoney <= 0f);
        Refresh();
    }
    private void Awake() {
        instance = this;
        // Listeners are added in Awake and removed in OnDestroy, so they stay active while the
        // panel is hidden.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnPetUpgradeEvent);
    }
    private void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);

        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnPetUpgradeEvent);
    }
    public void Refresh()
    {
        // The model is rebuilt first; the labels and indicators only read data already loaded by
        // SetPetChoice.
        RefreshModel();
        RefreshPage();
        RefreshNodes();
    }
    private void RefreshPage() {
        skillInfo.text = "宠物技能:  " + petAttribute.GetSkillDescription() + " 冷却时间" + petAttribute.GetSkillCD(petAttribute.m_EvoLevel) + "秒\n";
        buffInfo.text = petItem.description;
        petLevel.text = "LV." + petItem.Level;
        // An owned pet (count above 0) shows the feed label and hides the price; otherwise the
        // summon label and a price are shown.
        if (petItem.Count > 0)
        {
            feedBtnLabel.text = "喂养";
            payInfo.SetActive(false);
        }
        else {
            payInfo.SetActive(true);
            feedBtnLabel.text = "召唤";
            if (canBuy)
            {
                payInfo.transform.Find("Info2").gameObject.SetActive(false);
                payInfo.transform.Find("Info1").gameObject.SetActive(true);
                UISprite iconSprite = payInfo.transform.Find("Info1/icon").GetComponent<UISprite>();
                // Price shown in order of priority: coin, then diamond, then money with a currency
                // suffix and no icon.
                if (payConfig.priceInCoin > 0)
                {
                    iconSprite.gameObject.SetActive(true);
                    iconSprite.spriteName = ItemManager.instance.GetItem(ItemID.Coin).spriteName;
                    payInfo.transform.Find("Info1/price").GetComponent<UILabel>().text = payConfig.priceInCoin.ToString();
                }
                else if (payConfig.priceInDiamond > 0)
                {
                    iconSprite.gameObject.SetActive(true);
                    iconSprite.spriteName = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
                    payInfo.transform.Find("Info1/price").GetComponent<UILabel>().text = payConfig.priceInDiamond.ToString();
                }
                else
                {
                    iconSprite.gameObject.SetActive(false);
                    payInfo.transform.Find("Info1/price").GetComponent<UILabel>().text = payConfig.priceInMoney + "元";
                }
            }
            else {
                payInfo.transform.Find("Info1").gameObject.SetActive(false);
                payInfo.transform.Find("Info2").gameObject.SetActive(true);
                payInfo.transform.Find("Info2/icon").GetComponent<UISprite>().spriteName = ItemManager.instance.GetItem(payConfig.buyInFragmentId).spriteName;
                // Fragment progress as owned over needed, for example 3/10.
                payInfo.transform.Find("Info2/price").GetComponent<UILabel>().text = ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count + "/" + payConfig.priceInFragment;
            }
        }
        petName.text = petItem.name;

    }
    private void RefreshModel() {
        // Avoids rebuilding the model when the same pet is refreshed again, as after item events.
        if (prePetID != petId)
        {
            sceneCtrl.CreatePet(petId);
        }
        else {

            Debug.Log("dont create pet and id is " + petId);
        }
        prePetID = petId;

    }
    private void RefreshNodes() {
        for (int i = 0; i < nodes.Length; i++)
        {
            // The shown pet gets its own sprite; the others show whether they are owned or not.
            if (i == petId)
            {
                nodes[i].spriteName = "xr_lvdian";
            }
            else {
                if (pmr.GetPetItem(i).Count > 0)
                {
                    nodes[i].spriteName = "xr_huangdian";
                }
                else
                {
                    nodes[i].spriteName = "xr_huidian";
                }
            }
        }
    }
    public void OnPetAtlasUI() {
        UIManager.instance.ShowPanel(PetAtlasUI.Name, 0);
    }

    public void OnBuyClick() {
        Item item = PetManager.SharedPetManager().GetPetItem(petId);
        // Owned pet: if its model is loaded, it becomes the selected pet and the check panel
        // opens. If not, the model is requested through OpenEgg, which needs internet.
        if (item.Count > 0)
        {
            if (PetModelManager.SharedPetModelManager().m_PetModels[petId] != null)
            {
                pmr.SetSelectedPetId(petId);
                UIManager.instance.ShowPanel(CheckPetUI.Name, 0);
            }
            else
            {
                if (!PaymentManager.instance.paymentSdk.isHaveInternet)
                {
                    UIManager.instance.showAlertTip("网络未连接");
                    return;
                }
                // When OpenEgg returns false, the download sound plays and the loading panel waits
                // for BuyPetResult to close it.
                if (!PetRewardManager.SharedPetRewardManager().OpenEgg(petId, BuyPetResult))
                {
                    MusicManager.instance.PlayDownloadPet();
                    UIManager.instance.ShowPanel(LoadingPetAssetUI.Name, 500);
                }
            }
        }
        else
        {
            CallPet(item);
        }
    }
    public void CallPetBtnClick() {
        Item item = pmr.GetPetItem(petId);
        if (item.Count > 0)
        {
            if (PetModelManager.SharedPetModelManager().m_PetModels[petId] != null)
            {
                // Same as OnBuyClick, but a loaded, owned pet is put on the boat and the page
                // closes; OnClose then finds the ids equal and builds nothing.
                PetManager.SharedPetManager().m_OnBoatPetId = petId;
                OnClose();
            }
            else
            {
                if (!PaymentManager.instance.paymentSdk.isHaveInternet)
                {
                    UIManager.instance.showAlertTip("网络未连接");
                    return;
                }
                if (!PetRewardManager.SharedPetRewardManager().OpenEgg(petId, BuyPetResult))
                {
                    MusicManager.instance.PlayDownloadPet();
                    UIManager.instance.ShowPanel(LoadingPetAssetUI.Name, 500);
                }
            }
        }
        else
        {
            CallPet(item);
        }
    }


    private void CallPet(Item pet, bool force = false)
    {
        if (!canBuy)
        { //fragement
            // Fragments are spent only if UseItem succeeds; if too few are held, nothing happens
            // and no payment starts.
            if (ItemManager.instance.UseItem(payConfig.buyInFragmentId, payConfig.priceInFragment))
            {
                PetManager.SharedPetManager().AddItem(pet.itemId, 1);
                if (!PetRewardManager.SharedPetRewardManager().OpenEgg(petId, BuyPetResult))
                {
                    MusicManager.instance.PlayDownloadPet();
                    UIManager.instance.ShowPanel(LoadingPetAssetUI.Name, 500);
                }
            }
        }
        else { //coin or diamond or money or less
            LogSender.SaveIntentPayInfo(PayReason.Gift, pet.itemId, 1, -1, PayPos.SPT_ChoosePet, "");

            // Picks coin before diamond; if neither price is set, priceId stays at its default
            // value.
            ItemID priceId = default(ItemID);
            int priceNumber = 0;
            if (payConfig.priceInCoin > 0)
            {
                priceId = ItemID.Coin;
                priceNumber = payConfig.priceInCoin;
            }
            else if (payConfig.priceInDiamond > 0)
            {
                priceId = ItemID.Diamond;
                priceNumber = payConfig.priceInDiamond;
            }
            if (priceId > 0 || force)
            {
                // With force and no coin or diamond price, the pet is granted without spending,
                // since it was paid for with money. Otherwise the currency is deducted and the pet
                // added; if deducting fails, control falls through to a payment.
                if (priceId == default(ItemID) && force || ItemManager.instance.UseItem(priceId, priceNumber))
                {//直接购买
                    PetManager.SharedPetManager().AddItem(pet.itemId, 1);
                    if (!PetRewardManager.SharedPetRewardManager().OpenEgg(petId, BuyPetResult))
                    {
                        MusicManager.instance.PlayDownloadPet();
                        UIManager.instance.ShowPanel(LoadingPetAssetUI.Name, 500);
                    }
                    return;
                }
            }
            // A money price buys the pet itself and LackOfPetResult retries with force; otherwise
            // the missing currency is bought and LackOfMoneyResult retries normally.
            if (payConfig.priceInMoney > 0f)//购买
            {
                PaymentManager.instance.StartBuyItem(-1, petId, 1, LackOfPetResult);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(140, (int)priceId, payConfig.priceInLess, LackOfMoneyResult);
            }
        }
    }

    private void LackOfMoneyResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            Item item = PetManager.SharedPetManager().GetPetItem(petId);
            // Only if the pet is still not owned, so the grant cannot be repeated.
            if (!(item.Count > 0))
            {
                CallPet(item);
            }
        }
    }

    private void LackOfPetResult(bool isPayOK, int cid, int num)
    {
        if (isPayOK)
        {
            Item item = PetManager.SharedPetManager().GetPetItem(petId);
            if (!(item.Count > 0))
            {
                // force lets the pet be granted after a money payment, when there is no coin or
                // diamond to spend.
                CallPet(item, true);
            }
        }
    }

    void BuyPetResult()
    {
        // Called by OpenEgg when the pet's model is ready; it closes the loading panel and redraws
        // with the new model.
        UIManager.instance.HidePanel(LoadingPetAssetUI.Name);
        sceneCtrl.CreatePet(petId);
        Refresh();
    }
    private void DoNo()
    {
        UIManager.instance.ShowPanel(PetAtlasUI.Name, 0);
    }
    public void BuyGoodsInStore()
    {
        UIManager.instance.ShowPanel("StorePanel", 0);
    }

    public void OnItemCountEvent(System.Object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        int itemId = (int)e.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // Only fragment and pet count changes redraw the page; other items are ignored.
        if (item.tag == "fragment")
        {
            // Refresh needs sceneCtrl and the pet data ShowPage loads, so events are skipped while
            // sceneCtrl is null.
            if (sceneCtrl == null)
            {
                return;
            }
            Refresh();
        }
        //it's a pet
        else if (item.tag == "pet")
        {
            if (sceneCtrl == null)
            {
                return;
            }
            Refresh();
        }



    }
    public void OnPetUpgradeEvent(System.Object sender, GameEvent evt)
    {
        // Same guard as in OnItemCountEvent; pet upgrades also play the upgrade sound.
        if (sceneCtrl == null)
        {
            return;
        }
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        int itemId = (int)e.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        if (item.tag == "pet")
        {
            MusicManager.instance.PlayUpgradePet();
            Refresh();
        }
    }

    public void RefreshPet()
    {
        sceneCtrl.CreatePet(petId);
    }
}
