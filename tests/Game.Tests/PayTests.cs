/*
 * Drives the store, gift and price screens of a freshly started game and checks item counts,
 * labels, alerts and logged pay intents after each purchase. Every test calls TestGame.Start
 * first, so counts begin from the start-up state, and a panel needs Host.RunFrames before its
 * labels are read. Coin- and diamond-priced buys move counts directly. Money-priced buys go
 * through PaymentManager and fail without changing anything unless PaymentSdk.TestPaymentsSucceed
 * is set. SetCount forces a count to an exact value, and LastIntent reads the newest pay intent.
 */
using UnityEngine;
using Xunit;

public class PayTests
{
    /// <summary>
    /// Path prefix of the store's goods under the panel; goods are named good1 upward, and the
    /// first test counts 11 of them.
    /// </summary>
    const string Goods = "DragPanel/parentTransform/";

    /// <summary>
    /// Forces id to hold exactly n by adding the difference from the current count. For example, 30
    /// coins with n = 500 adds 470; when the count is above n the difference passed is negative.
    /// </summary>
    static void SetCount(ItemID id, int n)
    {
        ItemManager.instance.AddItem(id, n - TestGame.Count(id));
    }

    /// <summary>
    /// Returns the newest entry of LogSender.intentPayInfos. It assumes at least one pay intent has
    /// been logged, since an empty list gives index -1.
    /// </summary>
    static string LastIntent()
    {
        return LogSender.intentPayInfos[LogSender.intentPayInfos.Count - 1];
    }

    [Fact]
    public void Store_ListsGoods_Pages_AndBuyIsUnpaid()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("StorePanel");
        // The panel is only built after a frame runs, so labels are read after this.
        Host.RunFrames(1);
        StoreUI store = TestGame.Panel<StoreUI>("StorePanel");
        Assert.Equal(11, TestGame.Panel("StorePanel").transform.Find("DragPanel/parentTransform").childCount);
        Assert.Equal("20钻石", TestGame.Label("StorePanel", Goods + "good1/Label"));
        Assert.Equal("2元", TestGame.Label("StorePanel", Goods + "good1/Button/Label"));
        Assert.Equal("超值", TestGame.Label("StorePanel", Goods + "good4/smallIcon"));

        // Paging is animated: 60 frames after NextBtnClick the grid is on column 1 and has moved
        // left past -600, and going back brings it near zero again.
        store.NextBtnClick();
        Host.RunFrames(60);
        Assert.Equal(1, store.curColumnId);
        Assert.True(store.DragPanel.localPosition.x < -600);
        store.PreBtnClick();
        Host.RunFrames(60);
        Assert.Equal(0, store.curColumnId);
        Assert.True(store.DragPanel.localPosition.x > -60);

        // Snapshot both currencies so the two money-priced buys below can be shown to change
        // nothing.
        int diamonds = TestGame.Count(ItemID.Diamond), coins = TestGame.Count(ItemID.Coin);
        // One buy goes through the button click and one calls BuyGood directly; both are
        // money-priced, so payment fails.
        TestGame.Click("StorePanel", Goods + "good1/Button");
        store.BuyGood(TestGame.Panel("StorePanel").transform.Find(Goods + "good5").gameObject);
        Assert.Equal(diamonds, TestGame.Count(ItemID.Diamond));
        Assert.Equal(coins, TestGame.Count(ItemID.Coin));
        // The newest intent is the one logged by the second buy, good5.
        Assert.Equal("STORE,2,-1,12,PAY_POS,", LastIntent());
        // No charge completed, and the failure alert is the last alert shown.
        Assert.Equal(0, PaymentManager.instance.getChargeCount());
        Assert.Equal("支付失败", TestGame.Alert());

        SetCount(ItemID.Coin, 500);                          // good9 to good11 are power-ups
        // good9 costs exactly the 500 coins set above, so the buy leaves 0 coins and yields 2
        // Sheild.
        TestGame.Click("StorePanel", Goods + "good9/Button");
        Assert.Equal(0, TestGame.Count(ItemID.Coin));
        Assert.Equal(2, TestGame.Count(ItemID.Sheild));

        // ShowNewPlayerGif opens the new-player gift panel over the store; closing the store
        // afterwards still removes StorePanel.
        store.ShowNewPlayerGif();
        Assert.True(TestGame.IsOpen("PropGiftPanel"));
        store.OnClose();
        Assert.False(TestGame.IsOpen("StorePanel"));
    }

    [Fact]
    public void Store_CoinAnimation_AddsCoinsOverFrames()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("StorePanel");
        Host.RunFrames(1);
        int coins = TestGame.Count(ItemID.Coin);
        // ShowCoinAnim grants 50000 coins spread over frames rather than at once: after 20 frames
        // only part has arrived, strictly between 0 and 50000.
        TestGame.Panel<StoreUI>("StorePanel").ShowCoinAnim();
        Host.RunFrames(20);
        int part = TestGame.Count(ItemID.Coin) - coins;
        Assert.InRange(part, 1, 49999);
        // By 320 frames the whole 50000 has arrived. A second call adds another 50000, for 100000
        // over the start, so the animation can be repeated.
        Host.RunFrames(300);
        Assert.Equal(coins + 50000, TestGame.Count(ItemID.Coin));
        TestGame.Panel<StoreUI>("StorePanel").ShowCoinAnim();
        Host.RunFrames(320);
        Assert.Equal(coins + 100000, TestGame.Count(ItemID.Coin));
    }

    [Fact]
    public void NewPlayerGift_BuyIsUnpaid_CloseHides()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel(PropGiftUI.Name);
        Host.RunFrames(1);
        PropGiftUI gift = TestGame.Panel<PropGiftUI>(PropGiftUI.Name);
        int diamonds = TestGame.Count(ItemID.Diamond);
        // The new-player gift is money-priced, so diamonds stay unchanged, but UINewPlayerGifFirst
        // is still set and a Gift intent is logged.
        gift.OnBuyClick();
        Assert.Equal(diamonds, TestGame.Count(ItemID.Diamond));
        Assert.True(LTUIInterface.instance.UINewPlayerGifFirst);
        Assert.Equal("Gift,1014,-1,-1,GIFT_New_Player_Gif,", LastIntent());
        // After OnClose and 40 frames, HidePanel leaves the gift panel closed.
        gift.OnClose();
        Host.RunFrames(40);
        gift.HidePanel();
        Assert.False(TestGame.IsOpen(PropGiftUI.Name));
    }

    [Fact]
    public void PropPackage_SpendsSixtyDiamonds_OrAsksPaymentWhenShort()
    {
        TestGame.Start();
        // 70 diamonds cover one 60-diamond package, leaving 10, which is too few for a second.
        SetCount(ItemID.Diamond, 70);
        int dice = TestGame.Count(ItemID.Dice);
        bool? bought = null;
        // The callback keeps the result the package panel reports; the item id argument is
        // ignored.
        PropPackageUI.Show((result, itemId) => bought = result);
        Host.RunFrames(1);
        // A paid package adds 5 dice, shows the success alert, closes the panel and reports true.
        PropPackageUI.instance.OnBuyClick();
        Assert.Equal(10, TestGame.Count(ItemID.Diamond));
        Assert.Equal(dice + 5, TestGame.Count(ItemID.Dice));
        Assert.Equal("恭喜你获得道具礼包", TestGame.Alert());
        Assert.False(TestGame.IsOpen(PropPackageUI.Name));
        Assert.True(bought);

        PropPackageUI.Show((result, itemId) => bought = result);
        Host.RunFrames(1);
        // With only 10 diamonds nothing is spent and the panel stays open.
        PropPackageUI.instance.OnBuyClick();
        Assert.Equal(10, TestGame.Count(ItemID.Diamond));
        Assert.Equal(dice + 5, TestGame.Count(ItemID.Dice));
        Assert.True(TestGame.IsOpen(PropPackageUI.Name));
        PropPackageUI.instance.OnClose();        // closed unbought: the caller hears false
        Assert.False(bought);
    }

    [Fact]
    public void FightAndFamilyGift_PayInDiamonds_MoneyIsUnpaid()
    {
        TestGame.Start();
        // 200 diamonds exactly cover the family gift, and 600 coins leave 100 after the 500-coin
        // fight gift.
        SetCount(ItemID.Diamond, 200);
        SetCount(ItemID.Coin, 600);
        FightGiftUI.Show(EnterGifType.fight);
        Host.RunFrames(1);
        // The fight gift is coin-priced, so its label is the bare number.
        Assert.Equal("500", TestGame.Label(FightGiftUI.Name, "priceLabel/label"));
        FightGiftUI.instance.OnBuyFightGift();
        Assert.Equal(100, TestGame.Count(ItemID.Coin));
        Assert.Equal(2, TestGame.Count(ItemID.Sheild));
        Assert.Equal("护盾+2", TestGame.Alert());
        FightGiftUI.instance.HidePanel();

        FightGiftUI.Show(EnterGifType.family);
        Host.RunFrames(1);
        FightGiftUI.instance.OnBuyAutomanFamilyGift();
        Assert.Equal(0, TestGame.Count(ItemID.Diamond));
        // Every role item from 101 to 100 + role count - 1 must now be owned; id 100 is left out
        // of the loop.
        for (int id = 101; id < 100 + RoleManager.instance.GetRoleCount(); id++)
            Assert.True(ItemManager.instance.GetItem(id).Count > 0);
        Assert.Equal("恭喜你获得奥特曼大家庭", TestGame.Alert());
        FightGiftUI.instance.HidePanel();

        // Setting Item_Buy_Shield's price to 9022 turns the fight gift into a money purchase: the
        // label shows a money price, and buying leaves coins and Sheild as they were.
        ItemManager.instance.GetItem(ItemID.Item_Buy_Shield).price = 9022;
        FightGiftUI.Show(EnterGifType.fight);
        Host.RunFrames(1);
        Assert.Equal("6元", TestGame.Label(FightGiftUI.Name, "priceLabel/label"));
        FightGiftUI.instance.OnBuyFightGift();
        Assert.Equal(100, TestGame.Count(ItemID.Coin));
        Assert.Equal(2, TestGame.Count(ItemID.Sheild));
    }

    [Fact]
    public void EquipGift_GrantsEveryMissingEquipmentAtLevelOne()
    {
        TestGame.Start();
        // 100 diamonds is exactly the equipment gift's cost, so the count ends at 0.
        SetCount(ItemID.Diamond, 100);
        UIManager.instance.ShowPanel(EquipGiftUI.Name);
        Host.RunFrames(1);
        EquipGiftUI.instance.OnBuyFightGift();
        Assert.Equal(0, TestGame.Count(ItemID.Diamond));
        // Every equipment item from EQUIP_ITEM_ID upward must be owned at level 1 or more,
        // whatever was owned before.
        for (int i = 0; i < EquipmentManager.instance.EquipCount; i++)
        {
            Item equip = ItemManager.instance.GetItem(EquipmentManager.EQUIP_ITEM_ID + i);
            Assert.True(equip.Count > 0 && equip.Level >= 1);
        }
        Assert.Equal("恭喜你获得装备大礼包", TestGame.Alert());
    }

    [Fact]
    public void Help_ShowsSdkHelpText()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("HelpPanel");
        Host.RunFrames(1);
        // The help label must match the payment SDK's own help text rather than a fixed string.
        Assert.Equal(PaymentManager.instance.paymentSdk.getHelp(), TestGame.Label("HelpPanel", "help"));
        TestGame.Panel<HelpUI>("HelpPanel").OnClose();
        Assert.False(TestGame.IsOpen("HelpPanel"));
    }

    [Fact]
    public void GifPanel_Closes()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel("GifPanel");
        // No frame is run, so closing must work on a panel that has only just been shown.
        TestGame.Panel<GifUI>("GifPanel").OnClose();
        Assert.False(TestGame.IsOpen("GifPanel"));
    }

    [Fact]
    public void BuyItemTip_ShowsItemSpriteAndTip()
    {
        TestGame.Start();
        // 2 is the item whose sprite is shown; the sprite check below ties it to ItemID.Coin.
        BuyItemTipUI.Show(2, "提示");
        Host.RunFrames(1);
        Assert.Equal("提示", TestGame.Label("BuyItemTipPanel", "tipInfo"));
        Assert.Equal(ItemManager.instance.GetItem(ItemID.Coin).spriteName, TestGame.Panel("BuyItemTipPanel").transform.Find("itemSprite").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void PriceRules_CoinBeforeDiamondBeforeMoney_FreeAndFragment()
    {
        TestGame.Start();
        // GetPrice maps a price id to currency item, amount and pay type. 9031 costs 800 coins and
        // 9032 costs 8 diamonds, both with PayType.none.
        PayPrice p = PayTools.GetPrice(9031);
        Assert.Equal((PayType.none, (int)ItemID.Coin, 800), (p.payType, p.itemId, p.payNum));
        p = PayTools.GetPrice(9032);
        Assert.Equal((PayType.none, (int)ItemID.Diamond, 8), (p.payType, p.itemId, p.payNum));
        Assert.Equal(PayType.PayMoney, PayTools.GetPrice(9021).payType);
        Assert.Equal(PayType.RMB, PayTools.GetPrice(9021).payType);
        // Price id 9041 is paid with 5 of item 17, used below as fragments.
        p = PayTools.GetPrice(9041);
        Assert.Equal((17, 5), (p.itemId, p.payNum));

        int dice = TestGame.Count(ItemID.Dice), coins = TestGame.Count(ItemID.Coin);
        // Price id 0 gives the item free: a die is added and no coins are taken.
        PayTools.BuyItem((int)ItemID.Dice, 0, 1, PayPos.PAY_POS);
        Assert.Equal(dice + 1, TestGame.Count(ItemID.Dice));
        Assert.Equal(coins, TestGame.Count(ItemID.Coin));

        // Exactly 5 of item 17 are supplied, so the fragment-priced buy uses them all and leaves
        // 0.
        ItemManager.instance.AddItem(17, 5);
        PayTools.BuyItem((int)ItemID.Dice, 9041, 1, PayPos.PAY_POS);
        Assert.Equal(dice + 2, TestGame.Count(ItemID.Dice));
        Assert.Equal(0, ItemManager.instance.GetItem(17).Count);
    }

    [Fact]
    public void ShortOfCurrency_BuysShortfall_UnpaidChangesNothing()
    {
        TestGame.Start();
        SetCount(ItemID.Coin, 100);
        int dice = TestGame.Count(ItemID.Dice);
        // lessBuyNum is the amount added when the shortfall is bought, 10000 here, as the second
        // buy shows.
        Assert.Equal(10000, PayTools.GetPrice(9001).lessBuyNum);
        // With 100 coins the 9001 price cannot be met. Payments fail by default, so the shortfall
        // purchase is declined and coins, dice and charge count stay as they were.
        PayTools.BuyItem((int)ItemID.Dice, 9001, 1, PayPos.PAY_POS);
        Assert.Equal(100, TestGame.Count(ItemID.Coin));
        Assert.Equal(dice, TestGame.Count(ItemID.Dice));
        Assert.Equal(0, PaymentManager.instance.getChargeCount());

        // The flag is static, so it is reset in finally; otherwise a failed buy would leave later
        // tests with payments succeeding.
        PaymentSdk.TestPaymentsSucceed = true;
        try
        {
            PayTools.BuyItem((int)ItemID.Dice, 9001, 1, PayPos.PAY_POS);
        }
        finally
        {
            PaymentSdk.TestPaymentsSucceed = false;
        }
        // Worked: 100 coins plus the 10000 bought, minus the 500-coin price, gives 9600, with one
        // die added and one completed charge.
        Assert.Equal(100 + 10000 - 500, TestGame.Count(ItemID.Coin));
        Assert.Equal(dice + 1, TestGame.Count(ItemID.Dice));
        Assert.Equal(1, PaymentManager.instance.getChargeCount());
    }
}
