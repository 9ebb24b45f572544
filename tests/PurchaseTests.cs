/*
 * Drives the shop from the menu to check that a money purchase grants nothing unless
 * BillingStandIn.PayNextPurchase has been called before the buy click. Paid purchases add items, a
 * suit with its two costume slots, and a character. The test then restarts the host and checks
 * that all of these were saved.
 */
using UnityEngine.Purchasing;
using Xunit;

public class PurchaseTests : GameTest
{
    [Fact]
    public void MoneyPurchasesAreAnsweredUnpaidAndGrantNothing()
    {
        // With no paid purchase prepared, the buy ends in the failure message, the inventory stays
        // empty and eGameFlagPurchasingEnd stays 0.
        StartOn("Menu", () => { });
        Do("click ShopButton", "click ItemShopButton", "click ListItem(Clone)", "click PurchaseBuyButton");
        Assert.Contains("CommonMesText: 購入できませんでした", Show());
        Assert.Equal(0, GlobalObject.GetItemCount());
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd));
    }

    [Fact]
    public void APaidPurchaseGrantsTheItemCharacterOrSuitAndIsSaved()
    {
        StartOn("Menu", () => GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop, 1));
        Do("click ShopButton", "click ItemShopButton", "click ListItem(Clone)#4");
        BillingStandIn.PayNextPurchase();
        Do("click PurchaseBuyButton");
        // The bought bottle puts 13 into inventory slot 0, and the second item puts 2 into slot 1.
        Assert.Contains("CommonMesText: Bottleを購入しました", Show());
        Assert.Equal(13, GlobalObject.gItemInventory[0]);

        Do("click CommonOkButton", "click ListItem(Clone)#2");
        BillingStandIn.PayNextPurchase();
        Do("click PurchaseBuyButton");
        Assert.Equal(2, GlobalObject.gItemInventory[1]);

        Do("click CommonOkButton", "click MenuTitleButton", "click ListItem(Clone)");
        BillingStandIn.PayNextPurchase();
        Do("click ShopCosPopupMoneyButton");
        Assert.Contains("CommonMesText: Suit07を購入しました", Show());
        // Buying a suit with money marks suit slot 6 and costume slots 6 and 18 with 2.
        Assert.Equal(2, GlobalObject.gGetCostumeSuit[6]);
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalObject.gGetCostume[6], GlobalObject.gGetCostume[18] });

        Do("click CommonOkButton", "click MenuTitleButton", "click ListItem(Clone)#2");
        BillingStandIn.PayNextPurchase();
        Do("click ShopCosPopupMoneyButton");
        Assert.Contains("CommonMesText: Chara04を購入しました", Show());
        Assert.Equal(2, GlobalObject.gGetHoshikui[3]);
        // The character is paid for with money, so the star total stays at 0.
        Assert.Equal(0, GlobalObject.gGetHoshiNumberTotal);

        // Host.Start(null) reloads the saved data: the character, the suit and the two items are
        // still there.
        Host.Start(null);
        Assert.Equal(2, GlobalObject.gGetHoshikui[3]);
        Assert.Equal(2, GlobalObject.gGetCostumeSuit[6]);
        Assert.Equal(2, GlobalObject.GetItemCount());
    }
}
