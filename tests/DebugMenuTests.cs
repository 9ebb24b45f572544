/*
 * Exercises the debug scene's buttons, which write directly into GlobalObject. Toggles cycle a
 * stored value and recolour their button, and the stamina, star and day buttons adjust counters. A
 * reset restores the defaults. Colours are compared through their printed RGBA text, grey for off
 * and cyan for on.
 */
using UnityEngine;
using Xunit;

public class DebugMenuTests : GameTest
{
    const string Grey = "RGBA(0.350, 0.350, 0.350, 1.000)";
    const string Cyan = "RGBA(0.000, 1.000, 1.000, 1.000)";

    [Fact]
    public void TogglesChangeWhatTheMenuShowsAndResetStartsOver()
    {
        StartOn("DebugMenu", () => GlobalObject.SetScore(1, 0, 3));
        // Area02 and Stage01 both start grey, and one click on each turns it cyan.
        Assert.Contains("AreaSettingMenu/Area02: interactable " + Grey, Show());
        Assert.Contains("StageSettingMenu/Stage01: interactable " + Grey, Show());
        Do("click Area02", "click Stage01");
        Assert.Contains("AreaSettingMenu/Area02: interactable " + Cyan, Show());
        Assert.Contains("StageSettingMenu/Stage01: interactable " + Cyan, Show());

        // The four clicks are expected to leave stamina at 17 of a 999 maximum and the star count
        // at 10000.
        Do("click StaminaButton", "click AddStaminaButton", "click StaminaMaxButton", "click AddStarButton");
        var shown = Show();
        Assert.Contains("StaminaText: 17/999", shown);
        Assert.Contains("StarText: ★ 10000", shown);
        // The day display shows the stored claim day and then the current day. DayForward moves
        // only the second value by one, and DayBack restores it.
        int today = GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1);
        Do("click DayForwardButton");
        Assert.Contains("DailyBonusDay: デイリー日 " + today + "/" + (today + 1), Show());
        Do("click DayBackButton");
        Assert.Contains("DailyBonusDay: デイリー日 " + today + "/" + today, Show());

        Do("click FlagsButton", "click Flag05");
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAreaSelect));
        Assert.Contains("FlagsSettingMenu/Flag05: interactable " + Cyan, Show());

        // The reset clears flags and area releases, restores the default stamina of 7 and closes
        // the open sub-menu, so the area menu has to be reopened.
        Do("click DataResetButton");
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAreaSelect));
        Assert.Equal(0, GlobalObject.gArea[1]);
        Assert.Equal(7, GlobalObject.gStamina);
        Assert.DoesNotContain("AreaSettingMenu", Show());
        Do("click AreaStageButton");
        Assert.Contains("AreaSettingMenu/Area02: interactable " + Grey, Show());

        Do("click CloseButton");
        Assert.Equal("Title", Scenes);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CharacterStatesCycleOneByOneAndAllTogetherButNotImplementedOnesStay()
    {
        Host.Start("DebugMenu");
        Do("click CharaCostumeButton");
        // Chara02 edits index 1 and cycles it through 1, 2, 3 and then 0. Chara05 leaves index 4
        // at -1, the value that marks the entries the test name calls not implemented.
        foreach (var expected in new[] { 1, 2, 3, 0 })
        {
            Do("click Chara02");
            Assert.Equal(expected, GlobalObject.gGetHoshikui[1]);
        }
        Do("click Chara05");
        Assert.Equal(-1, GlobalObject.gGetHoshikui[4]);

        // The all-characters button cycles through 1, 2 and 0, without 3, and still leaves index 4
        // at -1.
        foreach (var expected in new[] { 1, 2, 0 })
        {
            Do("click AllCharacterButton");
            Assert.Equal(expected, GlobalObject.gGetHoshikui[0]);
            Assert.Equal(-1, GlobalObject.gGetHoshikui[4]);
        }
    }

    [Fact]
    public void CostumeAndSuitStatesCycleAndAnOwnedSuitGivesItsCostumes()
    {
        Host.Start("DebugMenu");
        Do("click CharaCostumeButton");
        foreach (var expected in new[] { 1, 2, 0 })
        {
            Do("click Costume01");
            Assert.Equal(expected, GlobalObject.gGetCostume[0]);
        }

        // A suit at state 1 leaves its costumes at 0. At state 2 it gives costumes 2 and 14 state
        // 2, and a third click returns the suit to 0.
        Do("click Suit03");
        Assert.Equal(1, GlobalObject.gGetCostumeSuit[2]);
        Assert.Equal(0, GlobalObject.gGetCostume[2]);
        Do("click Suit03");
        Assert.Equal(2, GlobalObject.gGetCostumeSuit[2]);
        Assert.Equal(new[] { 2, 2 }, new[] { GlobalObject.gGetCostume[2], GlobalObject.gGetCostume[14] });
        Do("click Suit03");
        Assert.Equal(0, GlobalObject.gGetCostumeSuit[2]);

        // The all-costumes button cycles every costume, here checked on index 23, through 1, 2 and
        // 0.
        foreach (var expected in new[] { 1, 2, 0 })
        {
            Do("click AllCostumeButton");
            Assert.Equal(expected, GlobalObject.gGetCostume[23]);
        }
    }
}
