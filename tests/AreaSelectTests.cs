/*
 * Drives the menu scene through the shared GameTest helpers to check the area list and stage
 * select. Each test seeds the saved state inside the StartOn callback, which runs after the host
 * has started but before the scene loads. It then issues text commands with Do and inspects the
 * scene dump returned by Show. Assertions read both that dump and the GlobalObject statics the
 * game writes back, so a test passes only when the UI and the stored state agree.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class AreaSelectTests : GameTest
{
    [Fact]
    public void UnlockedAreasAreListedWithTheirMarksAndAShortDragClicksOne()
    {
        StartOn("Menu", () =>
        {
            // Releases the first seven area slots, yet the count below expects six ListItem(Clone)
            // buttons, so the list holds fewer items than released slots.
            for (int i = 0; i < 7; i++) GlobalObject.gArea[i] = 1;
            // A score of 6 on all six stages of area 0 earns the one AreaAllClearMark asserted
            // below; no other area gets scores, so exactly one mark is expected.
            for (int s = 0; s < 6; s++) GlobalObject.SetScore(0, s, 6);
            // A nonzero NextAreaRelease flag is expected to be consumed: the list starts scrolled
            // to its end, and the 0.6 s wait must bring the flag back to 0.
            GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease, 2);
        });
        var shown = Show();
        Assert.Equal(6, shown.Split('\n').Count(l => l.StartsWith("button") && l.Contains("ListItem(Clone)")));
        Assert.Contains("MenuContent/ListItem(Clone)/wrap/AreaAllClearMark: AllClearMark", shown);
        Assert.Single(shown.Split('\n'), l => l.Contains("AreaAllClearMark"));
        Assert.DoesNotContain(": Area02", shown);
        Assert.Contains("AreaName#3: Area03", shown);
        // A horizontalNormalizedPosition of 1 is the far end of the scroll range, checked before
        // any wait has passed.
        Assert.Equal(1f, Find<ScrollButtonList>("AreaSelect").horizontalNormalizedPosition);
        Do("wait 0.6");
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease));

        // The NoAreaItem placeholder opens a Coming soon window instead of selecting an area, and
        // its close button removes that window again.
        Do("click NoAreaItem(Clone)");
        Assert.Contains("NoImplementedWindow(Clone)/NoImplementedText: Coming soon", Show());
        Do("click NoImplementedCloseButton");
        Assert.DoesNotContain("NoImplementedWindow", Show());

        // A 120-unit drag counts as scrolling rather than a click, so the menu must stay in area
        // select.
        Do("drag ListItem(Clone)#3 120");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeAreaSelect, Find<MenuControl>("MenuControl").MenuMode);
        var list = Find<ScrollButtonList>("AreaSelect");
        // Beginning and ending a drag by hand resets the list's drag state, so the 30-unit drags
        // that follow are short enough to act as clicks, selecting areas 2 and then 3.
        list.OnBeginDrag(new PointerEventData());
        list.OnEndDrag(new PointerEventData());
        Do("drag AreaName#2 30");
        Assert.Equal(2, GlobalObject.gSelectedArea);
        // AreaButton returns to the area list so that the next item can be picked.
        Do("click AreaButton");
        Do("drag ListItem(Clone)#3 30");
        Assert.Equal(3, GlobalObject.gSelectedArea);
        Assert.Contains("MenuTitleButton/Text: エリア3:Area03", Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StageSelectShowsScoresPlaysTheLastClearAndStartsAStage()
    {
        StartOn("Menu", () =>
        {
            // Seeding gGameScene makes the menu open directly on stage select for area 1. SetScore
            // takes zero-based area and stage numbers, so (0, 0) and (0, 1) appear on StageButton1
            // and StageButton2.
            GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeStageSelect;
            GlobalObject.gSelectedArea = 1;
            GlobalObject.SetScore(0, 0, 6);
            GlobalObject.SetScore(0, 1, 2);
            GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagStageClear, 1212);
        });
        var shown = Show();
        Assert.Contains("StageButton1/StageStarGetStarNum: 6", shown);
        Assert.Contains("StageButton2/StageStarGetStarNum: 2", shown);
        // StarMode is read from the Animator parameters: 2 for the stage scored 6, and 0 for stage
        // 3, which has no score.
        Assert.Equal(2, Find<Animator>("StageButton1").parameters["StarMode"]);
        Assert.Equal(0, Find<Animator>("StageButton3").parameters["StarMode"]);
        // After 0.3 s StageButton2 has also switched to StarMode 2 and received the Chenge
        // parameter, and the StageClear flag must be cleared to 0.
        Do("wait 0.3");
        Assert.Equal(2, Find<Animator>("StageButton2").parameters["StarMode"]);
        Assert.True(Find<Animator>("StageButton2").parameters.ContainsKey("Chenge"));
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagStageClear));

        // The 1.1 s wait lets the start sequence finish. Starting takes stamina from the default 7
        // down to 6, and the stage name joins area 01 with stage 3.
        Do("click StageButton3", "wait 1.1");
        Assert.Equal(6, GlobalObject.gStamina);
        Assert.Equal("01_3", GlobalObject.gStageName);
        Assert.Equal(3, GlobalObject.gSelectedStage);
    }

    [Fact]
    public void TheTitleButtonCyclesThroughTheReleasedAreas()
    {
        // Releasing area index 1 gives the title button a second area to switch to; a second click
        // wraps back to area 1 and removes area 2's stage layout.
        StartOn("Menu", () => GlobalObject.gArea[1] = 1);
        Do("click ListItem(Clone)", "click MenuTitleButton");
        Assert.Contains("MenuTitleButton/Text: エリア2:Area02", Show());
        Assert.Contains("StageSelectArea2(Clone)", Show());
        Do("click MenuTitleButton");
        Assert.Contains("MenuTitleButton/Text: エリア1:Area01", Show());
        Assert.DoesNotContain("StageSelectArea2(Clone)", Show());
    }

    [Fact]
    public void WithoutStaminaTheWindowLeadsToTheItemsOrTheShop()
    {
        // With no stamina the stage does not start, so gStageName stays null, and the item-list
        // button is disabled. Once an item is added, the same window's item-list button leads to
        // the item menu.
        StartOn("Menu", () => GlobalObject.gStamina = 0);
        Do("click ListItem(Clone)", "click StageButton1", "wait 1.1");
        Assert.Null(GlobalObject.gStageName);
        Assert.Contains("ToItemListButton: not interactable", Show());
        Do("click ToItemShopButton");
        Assert.Contains("MenuTitleButton/Text: ショップ：アイテム", Show());

        GlobalObject.AddItem(0);
        Do("click AreaButton", "click ListItem(Clone)", "click StageButton1", "click ToItemListButton");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeItemMenu, Find<MenuControl>("MenuControl").MenuMode);
    }

    [Fact]
    public void FirstVisitsShowTheirTutorialsAndClosingTheStageOneLeadsToTheNext()
    {
        // An empty setup leaves every tutorial flag at 0, so the first visit shows the area
        // tutorial and sets its flag to 1.
        StartOn("Menu", () => { });
        Assert.Contains("TutorialAreaSelection(Clone)", Show());
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAreaSelect));
        Do("click TutorialCloseButton", "click ListItem(Clone)");
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1));
        // Closing the first stage-select tutorial moves its flag from 1 to 2 and immediately opens
        // the second one, whose flag becomes 1.
        Do("click TutorialCloseButton");
        Assert.Equal(2, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1));
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect2));
        Assert.Contains("TutorialStageSelection2(Clone)", Show());
    }
}
