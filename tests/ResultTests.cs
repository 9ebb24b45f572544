/*
 * Checks the result scene after stage 1-1 is cleared by force: release of the next area, the chain
 * of reward windows, the star bonus, the game-clear present, and the share and retry buttons. Most
 * tests start through ClearWithScores, which seeds area 1's scores before the stage opens and
 * forces the clear, so the Result scene is already loaded over the stage. The reward windows come
 * up one at a time, each Next button opens the following one, and the result window appears only
 * after the last of them.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ResultTests : StageTest
{
    /// <summary>
    /// Stage 1 is index 0, so seeding starts at index 1; for example (0, 3, false) writes 1 to
    /// indexes 1 to 3, and the forced normal clear of stage 1 brings the count of cleared stages in
    /// area 1 to four.
    /// </summary>
    void ClearWithScores(int perfectStages, int clearedStages, bool perfect)
    {
        StartStage(1, () =>
        {
            for (int s = 1; s <= perfectStages; s++) GlobalObject.SetScore(0, s, 6);
            for (int s = perfectStages + 1; s <= perfectStages + clearedStages; s++) GlobalObject.SetScore(0, s, 1);
        });
        Do(perfect ? "send Player OnClickForceStageClear" : "send Player OnClickForceStageNormalClear", "wait 2");
        // Two seconds after the clear, the stage and the Result scene are both loaded and are
        // listed as "01_1,Result".
        Assert.Equal("01_1,Result", Scenes);
    }

    [Fact]
    public void FourClearedStagesReleaseTheNextAreaAndGiveTheirRewardsInTurn()
    {
        ClearWithScores(0, 3, false);
        // After four clears gArea[0] reads 4 and gArea[1] reads 1, and eGameFlagNextAreaRelease
        // stays 2 until the menu has shown the release.
        Assert.Equal(4, GlobalObject.gArea[0]);
        Assert.Equal(1, GlobalObject.gArea[1]);
        Assert.Equal(2, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease));

        var shown = Show();
        Assert.Contains("HoshikuiGetWindow/HoshikuiName: Chara02", shown);
        Assert.Contains("HoshikuiArrivalReason: エリア 1 のステージを４つクリアーしたから、Chara02が来てくれたよ", shown);
        Assert.DoesNotContain("ResultWindow", shown);
        Assert.Equal(2, GlobalObject.gGetHoshikui[1]);
        // BringButton selects the new character (index 1), and WearButton and TakeBackButton
        // select costume 0 and then clear the selection to -1.
        Do("click BringButton");
        Assert.Equal(1, GlobalObject.GetHoshikui());

        Do("click HoshikuiGetWindowNext");
        Assert.Contains("CostumeGetWindow/CostumeName: Suit01", Show());
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalObject.gGetCostume[0], GlobalObject.gGetCostume[12] });
        Do("click WearButton");
        Assert.Equal(0, GlobalObject.GetCostume());
        Do("click TakeBackButton");
        Assert.Equal(-1, GlobalObject.GetCostume());

        Do("click CostumeGetWindowNext");
        Assert.Contains("ItemGetWindow/ItemName: GiftCandy", Show());
        // The gift candy puts 6 into inventory slot 0 before the result window appears.
        Assert.Equal(6, GlobalObject.gItemInventory[0]);
        Do("click ItemGetWindowNext");
        Assert.Contains("ResultWindow/TargetScoreText: 6", Show());

        // 2.6 seconds after going back, the menu is in area select but does not yet name Area02;
        // 0.6 seconds later the release flag is back to 0.
        Do("click BackToStagesButton", "wait 2.6");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeAreaSelect, Find<MenuControl>("MenuControl").MenuMode);
        Assert.DoesNotContain(": Area02", Show());
        Do("wait 0.6");
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease));
    }

    [Fact]
    public void APerfectAreaIsClearedWithBonusStarsAfterTheShopCharacterAndGifts()
    {
        // Five perfect stages plus the perfect clear of stage 1 make all six perfect, and gArea[0]
        // then reads 7.
        ClearWithScores(5, 0, true);
        Assert.Equal(7, GlobalObject.gArea[0]);
        var shown = Show();
        Assert.Contains("HoshikuiGetWindow/ResultCharacterGetSec: CharaShopArrive", shown);
        Assert.Contains("HoshikuiArrivalReason: エリア 1 のステージを全てクリアーしたから「Chara07」が登場したよ！　ショップをみてね！", shown);
        // The shop character is only announced: its status reads 1, and Bring leaves the selected
        // character at 0.
        Assert.Equal(1, GlobalObject.gGetHoshikui[6]);
        Do("click BringButton");
        Assert.Equal(0, GlobalObject.GetHoshikui());

        Do("click HoshikuiGetWindowNext", "click CostumeGetWindowNext");
        // The star bonus window adds 100 to the saved star total, and after the restart the total
        // is still before + 100.
        int before = GlobalObject.gGetHoshiNumberTotal;
        Do("click ItemGetWindowNext");
        Assert.Contains("HoshiGetWindow/HoshiBonus: 100個", Show());
        Assert.Equal(before + 100, GlobalObject.gGetHoshiNumberTotal);
        Do("click HoshiGetWindowNext", "wait 2.1");
        Assert.Contains("ResultWindow/ScoreText: " + GlobalObject.GetHoshiNumber(), Show());
        Assert.Contains("ResultWindow/HighScoreText: 6", Show());

        Host.Start(null);
        Assert.Equal(before + 100, GlobalObject.gGetHoshiNumberTotal);
    }

    [Fact]
    public void ClearingEveryAreaGivesThePresentWindowThenItsNote()
    {
        StartStage(2, () =>
        {
            // Areas 0 to 5 are all marked 7 with a score of 6 on every stage, so the perfect clear
            // of stage 2 completes the game; some area-1 rewards are preset as owned or
            // purchasable, and its gift flag is set.
            for (int a = 0; a < 6; a++) GlobalObject.gArea[a] = 7;
            for (int a = 0; a < 6; a++) for (int s = 0; s < 6; s++) GlobalObject.SetScore(a, s, 6);
            GlobalObject.gGetHoshikui[1] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;
            GlobalObject.gGetHoshikui[6] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase;
            GlobalObject.gGetCostumeSuit[0] = (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetHave;
            GlobalObject.gGetCostumeSuit[1] = (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetPurchase;
            GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagGiftArea1, 1);
        });
        Do("send Player OnClickForceStageClear", "wait 2");
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent1));
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent2));
        var shown = Show();
        Assert.Contains("Clear6PresentWindow(Clone)/WallPaperPresentText: すごい！", shown);
        Assert.Contains("Clear6PresentWindow(Clone)/WallPaperPresentImg: PerfectWallPaper", shown);
        // The page button's OpenURL call shows up in the printed output, and Next swaps the
        // present window for a note in the common window.
        Do("click PresentPageButton");
        Assert.Contains("OpenURL: http://www.studio.example/smartphone/hoshikui/present/perfect-present.html", Printed.ToString());
        Do("click PresentNextButton");
        shown = Show();
        Assert.DoesNotContain("Clear6PresentWindow", shown);
        Assert.Contains("CommonMesText: 待ち受け画像は「その他」の「プレゼント」からいつでもダウンロードできるよ！", shown);
        Do("click CommonOkButton");
        Assert.DoesNotContain("CommonWindow", Show());
    }

    [Fact]
    public void TheResultRetriesForOneStaminaAndShares()
    {
        // A plain clear with nothing seeded; Share writes screenshot.png under DataPath and prints
        // the share text.
        ClearWithScores(0, 0, false);
        Do("click ShareButton");
        Assert.True(File.Exists(Path.Combine(DataPath, "screenshot.png")));
        Assert.Contains("Share: ホシクイゲームアプリ http://www.studio.example/smartphone/hoshikui/", Printed.ToString());
        Do("click RetryButton");
        // Retry reloads only the stage and takes one stamina point, which leaves 5.
        Assert.Equal("01_1", Scenes);
        Assert.Equal(5, GlobalObject.gStamina);
    }
}
