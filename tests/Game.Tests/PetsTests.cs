/*
 * Walks the pet screen through browsing and through buying with coins, diamonds, money or
 * fragments. It also covers model loading and calling a pet, checking pet counts, labels and open
 * panels. ShowPet opens the screen and pages forward until the wanted pet is shown, so each test
 * starts from a known pet. Buying opens a loading panel that loads the pet's model over a few
 * frames. Calling an owned pet onto the boat returns to the role screen.
 */
using UnityEngine;
using Xunit;

public class PetsTests
{
    /// <summary>
    /// Pages with NextBtnClick until the shown name equals the item name of PET_ITEM_ID + petId;
    /// the loop never ends if no pet has that name.
    /// </summary>
    static PetChooseUI ShowPet(int petId)
    {
        PetChooseUI.Show();
        PetChooseUI ui = TestGame.Panel<PetChooseUI>(PetChooseUI.Name);
        while (TestGame.Label(PetChooseUI.Name, "petName") != ItemManager.instance.GetItem(PetManager.PET_ITEM_ID + petId).name)
            ui.NextBtnClick();
        return ui;
    }

    [Fact]
    public void PetScreenPagesRoundAndBuysWithCoinsThenLoadsTheModel()
    {
        TestGame.Start();
        // 6000 coins cover pet 0's 5000-coin price, leaving 1000.
        ItemManager.instance.AddItem(ItemID.Coin, 6000);
        PetChooseUI ui = ShowPet(0);
        Assert.Equal("5000", TestGame.Label(PetChooseUI.Name, "payInfo/Info1/price"));
        // Going back from pet 0 and then forward again returns to it, so paging wraps round.
        ui.PreBtnClick();
        Assert.Equal("小飞龙", TestGame.Label(PetChooseUI.Name, "petName"));
        ui.NextBtnClick();
        Assert.Equal("小白", TestGame.Label(PetChooseUI.Name, "petName"));

        // Buying opens the loading panel at once. After 3 frames it closes, the model is in
        // m_PetModels, and the feed button label changes for the owned pet.
        ui.OnBuyClick();
        Assert.Equal(1000, TestGame.Count(ItemID.Coin));
        Assert.Equal(1, PetManager.SharedPetManager().GetPetItem(0).Count);
        Assert.True(TestGame.IsOpen(LoadingPetAssetUI.Name));
        Host.RunFrames(3);
        Assert.False(TestGame.IsOpen(LoadingPetAssetUI.Name));
        Assert.NotNull(PetModelManager.SharedPetModelManager().m_PetModels[0]);
        Assert.Equal("喂养", TestGame.Label(PetChooseUI.Name, "feedBtn/feedBtnLabel"));

        // Calling the owned pet sets m_OnBoatPetId and swaps the pet screen for the role screen.
        ui.CallPetBtnClick();
        Assert.Equal(0, PetManager.SharedPetManager().m_OnBoatPetId);
        Assert.False(TestGame.IsOpen(PetChooseUI.Name));
        Assert.True(TestGame.IsOpen(RolesUI.Name));
    }

    [Fact]
    public void PetPricedInShortDiamondsOrMoneyAsksPaymentWhichFails()
    {
        TestGame.Start();
        // With no diamonds, buying pet 1 fails. Calling unbought pet 2 neither buys it nor closes
        // the screen, so its money price is still shown.
        PetChooseUI ui = ShowPet(1);
        ui.OnBuyClick();
        ShowPet(2).CallPetBtnClick();
        Assert.Equal(0, PetManager.SharedPetManager().GetPetItem(1).Count);
        Assert.Equal(0, PetManager.SharedPetManager().GetPetItem(2).Count);
        Assert.Equal(0, TestGame.Count(ItemID.Diamond));
        Assert.Equal("10元", TestGame.Label(PetChooseUI.Name, "payInfo/Info1/price"));
    }

    [Fact]
    public void PetPricedInFragmentsIsCalledOnlyWithEnoughFragments()
    {
        TestGame.Start();
        PetChooseUI ui = ShowPet(3);
        // Item 1410 is pet 3's fragment, and 10 are needed: with 9 the label reads 9/10 and buying
        // does nothing.
        ItemManager.instance.AddItem(1410, 9);
        Assert.Equal("9/10", TestGame.Label(PetChooseUI.Name, "payInfo/Info2/price"));
        ui.OnBuyClick();
        Assert.Equal(0, PetManager.SharedPetManager().GetPetItem(3).Count);

        // The tenth fragment lets the buy succeed, and all 10 are used up.
        ItemManager.instance.AddItem(1410, 1);
        ui.OnBuyClick();
        Assert.Equal(1, PetManager.SharedPetManager().GetPetItem(3).Count);
        Assert.Equal(0, ItemManager.instance.GetItem(1410).Count);

        ShowPet(2).OnClose();                    // closed while another pet was shown: the boat pet stays
        // The start scene's shown pet stays 0 after the close and after a further fragment
        // arrives.
        StartSceneCtrl scene = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
        Assert.Equal(0, scene.petId);
        ItemManager.instance.AddItem(1410, 1);
        Assert.Equal(0, scene.petId);
    }

    [Fact]
    public void ModelDownloadLoadsEveryPetAndGrantsCoins()
    {
        TestGame.Start();
        UIManager.instance.ShowPanel(PetloadModelUI.Name);
        // Confirming opens the all-pets loading panel. Within 8 frames it loads every model, marks
        // the atlas loaded and grants 2500 coins.
        TestGame.Panel<PetloadModelUI>(PetloadModelUI.Name).OnOkBtnClick();
        Assert.True(TestGame.IsOpen("LoadingAllPetAssetPanel"));
        Host.RunFrames(8);
        Assert.False(TestGame.IsOpen("LoadingAllPetAssetPanel"));
        Assert.All(PetModelManager.SharedPetModelManager().m_PetModels, Assert.NotNull);
        Assert.True(PetManager.SharedPetManager().IsPetAtlasLoad);
        Assert.Equal(2500, TestGame.Count(ItemID.Coin));
        TestGame.Restart();                      // downloaded once: kept on the next start
        Assert.All(PetModelManager.SharedPetModelManager().m_PetModels, Assert.NotNull);
        // A second confirm after restart opens no loading panel and grants no coins, so the reward
        // comes only once.
        UIManager.instance.ShowPanel(PetloadModelUI.Name);
        TestGame.Panel<PetloadModelUI>(PetloadModelUI.Name).OnOkBtnClick();
        Assert.False(TestGame.IsOpen(PetloadModelUI.Name) || TestGame.IsOpen("LoadingAllPetAssetPanel"));
        Assert.True(PetManager.SharedPetManager().IsPetAtlasLoad);
        Assert.Equal(2500, TestGame.Count(ItemID.Coin));
    }

    [Fact]
    public void TestPetPanelSlowsTimeUntilClosed()
    {
        TestGame.Start();
        // The guide panel slows time while shown: after 30 frames timeScale is below 1, and
        // closing sets it back to exactly 1.
        LTUIInterface.instance.ShowTestPetPanl();
        Assert.Equal("点击小手指，可以释放技能，穿越障碍！", TestGame.Label(TestPet.Name, "textPanel/contentLabel"));
        Host.RunFrames(30);
        Assert.True(Time.timeScale < 1);
        TestGame.Panel<TestPet>(TestPet.Name).OnClose();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(TestGame.IsOpen(TestPet.Name));
    }
}
