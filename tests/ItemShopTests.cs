/*
 * Checks using items from the inventory and buying from the shop. Items are added with AddItem, or
 * stars are set, before the menu loads. The popups are then confirmed or cancelled with clicks,
 * and the test reads back stamina, flags, ownership states and the star total. A money purchase
 * only opens a window and records the product ID in gPurchaseID, and the test cancels it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemShopTests : GameTest
{
    [Fact]
    public void ItemsAreListedAndUsed()
    {
        StartOn("Menu", () =>
        {
            // Items are added as 13, 0 and 12 but listed as Candy1, Bottle and AdRemover, so the
            // list does not keep the order of adding.
            GlobalObject.AddItem(13);
            GlobalObject.AddItem(0);
            GlobalObject.AddItem(12);
            // Starting at stamina 2 makes each use visible: the first item adds 1, and the second
            // raises the maximum to 10 and leaves stamina at 6.
            GlobalObject.gStamina = 2;
        });
        Do("click ItemButton");
        var shown = Show();
        Assert.Contains("ListItem(Clone)/wrap/Item/ItemName: Candy1", shown);
        Assert.Contains("ListItem(Clone)/wrap/Item/ItemName#2: Bottle", shown);
        Assert.Contains("ListItem(Clone)/wrap/Item/ItemName#3: AdRemover", shown);
        Assert.Contains("TutorialFirstItem(Clone)", shown);

        // Each confirmed use removes that entry, so the first ListItem(Clone) is always the next
        // remaining item.
        Do("click ListItem(Clone)");
        Assert.Contains("PopupWinMessage: 「Candy1」を使用します", Show());
        Do("click PopupOkButton");
        Assert.Equal(3, GlobalObject.gStamina);

        Do("click ListItem(Clone)", "click PopupOkButton");
        Assert.Equal(10, GlobalObject.gStaminaMax);
        Assert.Equal(6, GlobalObject.gStamina);

        // Cancelling leaves the ad flag at 0 and keeps the item for the next click.
        Do("click ListItem(Clone)", "click PopupCancelButton");
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagAdvertiseRemove));
        Do("click ListItem(Clone)", "click PopupOkButton");
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagAdvertiseRemove));
        Assert.Equal(0, GlobalObject.GetItemCount());
        Assert.DoesNotContain("ListItem(Clone)", Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ACharacterIsBoughtWithStarsOnlyWhenThereAreEnough()
    {
        // With 60 stars the first character costs 50, which leaves 10 as the remaining value. The
        // popup also offers a 240 yen purchase.
        StartOn("Menu", () => GlobalObject.gGetHoshiNumberTotal = 60);
        Do("click ShopButton", "click CharacterShopButton", "click ListItem(Clone)");
        var shown = Show();
        Assert.Contains("ShopCosPopupHaveStarValue: 60", shown);
        Assert.Contains("ShopCosPopupRemainingStarValue: 10", shown);
        Assert.Contains("ShopCosPopupMoney: 240円で買う", shown);

        Do("click ShopCosPopupYesButton");
        Assert.Contains("PopupWinMessage: 「Chara03」を購入します", Show());
        // Buying sets index 2 to state 2, takes 50 stars and removes Chara03 from the shop list.
        Do("click PopupOkButton");
        Assert.Equal(2, GlobalObject.gGetHoshikui[2]);
        Assert.Equal(10, GlobalObject.gGetHoshiNumberTotal);
        Assert.DoesNotContain("Shop_Costume_Name: Chara03", Show());

        // With only 10 stars left the next character cannot be afforded, so its remaining value
        // turns red and Yes is disabled.
        Do("click ListItem(Clone)");
        Assert.Contains("ShopCosPopupRemainingStarValue: 40", Show());
        Assert.Contains("ShopCosPopupYesButton: not interactable", Show());
        Assert.Equal(Color.red, Find<UnityEngine.UI.Text>("ShopCosPopupRemainingStarValue").color);
        Do("click ShopCosPopupNoButton");
        Assert.DoesNotContain("PurchaseCostumeWindowMenu", Show());

        // Restarting the host shows that both the purchase and the new star total were saved.
        Host.Start(null);
        Assert.Equal(2, GlobalObject.gGetHoshikui[2]);
        Assert.Equal(10, GlobalObject.gGetHoshiNumberTotal);

        // Index 0 is set to the purchasable state, and buying it also takes 50 of 60 stars.
        StartOn("Menu", () => { GlobalObject.gGetHoshikui[0] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase; GlobalObject.gGetHoshiNumberTotal = 60; });
        Do("click ShopButton", "click CharacterShopButton", "click ListItem(Clone)", "click ShopCosPopupYesButton", "click PopupOkButton");
        Assert.Equal(2, GlobalObject.gGetHoshikui[0]);
        Assert.Equal(10, GlobalObject.gGetHoshiNumberTotal);
    }

    [Fact]
    public void ASuitBoughtWithStarsGivesItsCostumes()
    {
        // The suit costs 30 of 100 stars and gives costumes 6 and 18. After 2.6 s the
        // first-costume tutorial opens.
        StartOn("Menu", () => GlobalObject.gGetHoshiNumberTotal = 100);
        Do("click ShopButton", "click CostumeShopButton", "click ListItem(Clone)");
        Assert.Contains("ShopCosPopupProductText: Costume07 | Costume19 | ", Show());
        Do("click ShopCosPopupYesButton", "click PopupOkButton");
        Assert.Equal(2, GlobalObject.gGetCostumeSuit[6]);
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalObject.gGetCostume[6], GlobalObject.gGetCostume[18] });
        Assert.Equal(70, GlobalObject.gGetHoshiNumberTotal);
        Do("wait 2.6");
        Assert.Contains("TutorialFirstGetCostume(Clone)", Show());
    }

    [Fact]
    public void TheItemShopListsWhatIsSoldAndItsMoneyButtonsOpenThePurchaseWindow()
    {
        // With items 12 and 13 held and the maximum at 995, the fourth and fifth entries, Bottle
        // and AdRemover, are expected to be disabled.
        StartOn("Menu", () => { GlobalObject.AddItem(12); GlobalObject.AddItem(13); GlobalObject.SetStaminaMax(995); });
        Do("click ShopButton", "click ItemShopButton");
        var shown = Show();
        // Takes the last space-separated word of each ShopItemName line, which is the displayed
        // name.
        Assert.Equal(new[] { "Candy1", "Candy3", "Candy7", "Bottle", "AdRemover" },
            shown.Split('\n').Where(l => l.Contains("ShopItemName")).Select(l => l.Substring(l.LastIndexOf(' ') + 1).Trim()));
        Assert.Contains("ListItem(Clone)#4: not interactable", shown);
        Assert.Contains("ListItem(Clone)#5: not interactable", shown);

        // A money item opens the purchase window and stores its product ID. Cancelling closes the
        // window and leaves both held items.
        Do("click ListItem(Clone)#2");
        Assert.Contains("PerchaseWinMessage: 「Candy3」を購入します", Show());
        Assert.Equal("hk_jpn_starcandy_003_jalveren_hoshikui", GlobalObject.gPurchaseID);
        Do("click PurchaseCancelButton");
        Assert.DoesNotContain("PurchaseWindowMenu", Show());
        Assert.Equal(2, GlobalObject.GetItemCount());
    }
}
