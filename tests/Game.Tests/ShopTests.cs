/*
 * Opens the map's shop popups directly, without loading scene Map, and checks how each purchase
 * changes the wallet and which notice appears. NewPlayer gives each test a fresh prefs folder,
 * creates the two popup panels if they are missing, clears the escape manager and loads the user.
 * Open activates a popup and returns it, so a call such as OnBuy can follow on the same line.
 * Billing's approvePurchases and the Tapjoy balance decide whether a paid purchase goes through.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>The shops on the map: hearts for berries, berries from billing and Tapjoy coins, chestnuts for berries, and their notices.</summary>
public class ShopTests
{
    static PUserManager NewPlayer()
    {
        TestSupport.FreshPrefs();
        // Only the upper panel's Popup is looked for. When it is missing, both panels are created,
        // each with a Popup child.
        if (null == GameObject.Find("Panel (Popup upper)/Popup"))
            foreach (string panel in new[] { "Panel (Popup)", "Panel (Popup upper)" })
                new GameObject("Popup").transform.parent = new GameObject(panel).transform;
        // Clearing keeps popups left open by an earlier test from taking the back key.
        PEscapeManager.Inst.Clear();
        PUserManager.Inst.Load(false);
        return PUserManager.Inst;
    }

    static T Open<T>(T popup) where T : Component
    {
        popup.gameObject.SetActive(true);
        return popup;
    }

    [Fact]
    public void HeartShopTurns144BerriesInto8HeartsAndTooFewOpenTheNotice()
    {
        PUserManager user = NewPlayer();
        PWorldMapUIManager ui = PWorldMapUIManager.Inst;

        Open(ui.uiPopupHeartShop).OnBuy();
        // A new player's berries are too few for the pack, so neither the berries nor the hearts
        // change.
        Assert.Equal((PConfig.INIT_BERRY, PConfig.INIT_HEART), (user.Berry, user.Heart));
        Assert.True(ui.uiPopupNotEnoughBerry.gameObject.activeSelf);
        ui.uiPopupNotEnoughBerry.OnClick();

        user.Berry = 150;
        Open(ui.uiPopupHeartShop).OnBuy();
        // Starting from 150, 144 berries are spent, leaving 6 and adding 8 hearts, and the shop
        // closes itself.
        Assert.Equal((6, PConfig.INIT_HEART + 8), (user.Berry, user.Heart));
        Assert.False(ui.uiPopupHeartShop.gameObject.activeSelf);
        Assert.False(ui.uiPopupNotEnoughBerry.gameObject.activeSelf);
    }

    [Fact]
    public void ABerryPurchaseAddsBerriesOnlyWhenBillingSaysPaid()
    {
        PUserManager user = NewPlayer();
        PWorldMapUIManager ui = PWorldMapUIManager.Inst;
        PUIPopupStrawberryShop shop = Open(ui.uiPoupStrawberryShop);

        // With billing not approving, no berries are added and no confirmation is shown.
        shop.OnBuy30();
        Assert.Equal(PConfig.INIT_BERRY, user.Berry);
        Assert.False(shop.goCollider.activeSelf);
        Assert.False(ui.uiPopupConfirmItemPurchase.gameObject.activeSelf);

        // The flag is reset in finally so later tests never inherit approved purchases.
        Billing.approvePurchases = true;
        try { shop.OnBuy30(); }
        finally { Billing.approvePurchases = false; }
        Assert.Equal(PConfig.INIT_BERRY + 30, user.Berry);
        Assert.True(ui.uiPopupConfirmItemPurchase.gameObject.activeSelf);
        // After a paid purchase the confirmation is shown and the shop's collider is off again.
        Assert.False(shop.goCollider.activeSelf);
        ui.uiPopupConfirmItemPurchase.OnClose();
        shop.OnClose();
    }

    [Fact]
    public void ATapjoyPurchaseSpendsTheCoinsOrOpensTheNotEnoughNotice()
    {
        PUserManager user = NewPlayer();
        PWorldMapUIManager ui = PWorldMapUIManager.Inst;
        GTapJoyManager tapjoy = GTapJoyManager.Inst;
        tapjoy.InitSDK("test-key", null);
        tapjoy.AwardCurrency(7);
        // The balance is read after the award, so the checks below measure only what purchases
        // spend.
        int coins = tapjoy.currencyBalance;
        PUIPopupStrawberryShop shop = Open(ui.uiPoupStrawberryShop);

        shop.OnTapjoyBuy30();
        Assert.Equal(PConfig.INIT_BERRY + 30, user.Berry);
        // 30 berries cost the 7 coins just awarded.
        Assert.Equal(coins - 7, tapjoy.currencyBalance);
        ui.uiPopupConfirmItemPurchase.OnClose();
        Assert.False(ui.uiPopupNotEnoughTCoin.gameObject.activeSelf);

        // The test relies on the remaining balance being under 21, so the 120-berry pack below
        // cannot be paid.
        Assert.True(21 > tapjoy.currencyBalance);
        shop.OnTapjoyBuy120();
        Assert.Equal(PConfig.INIT_BERRY + 30, user.Berry);
        Assert.Equal(coins - 7, tapjoy.currencyBalance);
        // The failed purchase leaves berries and coins as they were and opens the not-enough-coins
        // notice.
        Assert.True(ui.uiPopupNotEnoughTCoin.gameObject.activeSelf);
        ui.uiPopupNotEnoughTCoin.OnClick();
        shop.OnClose();
    }

    [Fact]
    public void AnExchangeMailsHalfTheChestnutsAsBerriesOnlyWhenAllAreThere()
    {
        PUserManager user = NewPlayer();
        PWorldMapUIManager ui = PWorldMapUIManager.Inst;
        PMailBoxManager.Inst.Load(false);
        NutExchange exchange = Open(ui.uiPopupExchange);

        user.Chestnut = 39;
        exchange.Btn40();
        Assert.Equal(39, user.Chestnut);
        // 39 is one short of 40, so nothing is exchanged. Save returning false shows no mail was
        // added.
        Assert.False(PMailBoxManager.Inst.Save(false));
        Assert.True(ui.uiPopupNotenoughNut.gameObject.activeSelf);
        Assert.Equal("Chestnuts you have: 39", ui.uiPopupNotenoughNut.currentNutQty.text);
        ui.uiPopupNotenoughNut.OnClick();

        exchange.Btn12();
        Assert.Equal(27, user.Chestnut);
        Assert.True(PMailBoxManager.Inst.Save(false));
        // Exchanging 12 chestnuts leaves 27 and saves a single mail of 6 berries, half the
        // chestnuts spent.
        Assert.Equal(new[] { "0&" + (int)PItemManager.E_TYPE.Berry + "&6" }, GCryptPlayerPrefs.GetList("pvz_mail_list").ToArray());
        Assert.True(ui.uiPopupGetNutAlert.gameObject.activeSelf);
        Assert.Equal("Chestnuts you have: 27", exchange.currentNutQty.text);
        ui.uiPopupGetNutAlert.OnClose();
        exchange.OnClose();
    }

    [Fact]
    public void TheBackKeyClosesTheNoticeBeforeTheShopUnderIt()
    {
        NewPlayer();
        PWorldMapUIManager ui = PWorldMapUIManager.Inst;
        PUIPopupHeartShop shop = Open(ui.uiPopupHeartShop);
        Open(ui.uiPopupNoResponse);
        // One Step lets both popups register before the first back key.
        Engine.Step();

        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        // The first Escape closes only the notice opened last and leaves the shop under it open.
        Assert.False(ui.uiPopupNoResponse.gameObject.activeSelf);
        Assert.True(shop.gameObject.activeSelf);

        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.False(shop.gameObject.activeSelf);
    }
}
