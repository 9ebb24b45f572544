/*
 * Checks saving and loading through the file the host writes in each test's own data folder. Tests
 * change GlobalObject state, save, restart the host with Host.Start(null) and read the state back.
 * SetAdditionalTime followed by one frame makes time pass.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests : GameTest
{
    [Fact]
    public void NewGameIsSavedAndTheNextStartLoadsIt()
    {
        // Starting with no save creates one at once.
        Host.Start(null);
        Assert.True(File.Exists(SaveFile));

        GlobalObject.SetScore(0, 0, 9);
        // The default stamina of 7 minus 4 leaves 3, which the reload must keep.
        GlobalObject.GainStamina(-4);
        GlobalObject.SaveGameData();
        Host.Start(null);

        Assert.Equal(9, GlobalObject.GetScore(0, 0));
        Assert.Equal(3, GlobalObject.gStamina);
        Assert.Empty(Engine.Errors);
    }
}

public class GameDataRuleTests : GameTest
{
    [Fact]
    public void StaminaRecoversOnePointForEachFullIntervalAndIsSaved()
    {
        Host.Start(null);
        // Stamina goes from 7 to 0. After 25 minutes the test expects 2, so only complete
        // intervals count and a partial one is not rounded up.
        GlobalObject.GainStamina(-7);
        GlobalObject.SetAdditionalTime(25 * 60000);
        Engine.RunFrame();
        Assert.Equal(2, GlobalObject.gStamina);

        Host.Start(null);
        Assert.Equal(2, GlobalObject.gStamina);
    }

    [Fact]
    public void EachSaveAddsOnlyThePlayTimeSinceTheLastSave()
    {
        Host.Start(null);
        // The hour of added time must be counted once. The second, immediate save adds almost
        // nothing, so the total stays between 60 and 61 minutes.
        GlobalObject.SetAdditionalTime(60 * 60000);
        Engine.RunFrame();
        GlobalObject.SaveGameData();
        GlobalObject.SaveGameData();

        Host.Start(null);
        Assert.InRange(GlobalObject.gApplicationTotalRunnningTime, 60 * 60000, 61 * 60000);
    }

    [Fact]
    public void LoadingMarksNotImplementedEntriesAgainAndGrantsCostumesForClearedStages()
    {
        Host.Start(null);
        // Index 19 is set as owned, but loading puts it back to -1. Four cleared stages of area 0
        // give suit 0 state 2 along with costumes 0 and 12, while costume 1 stays at 0 and suit 1
        // reaches only state 1.
        GlobalObject.gGetHoshikui[19] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;
        for (int stage = 0; stage < 4; stage++) GlobalObject.SetScore(0, stage, 1);
        GlobalObject.SaveGameData();

        Host.Start(null);
        Assert.Equal(-1, GlobalObject.gGetHoshikui[19]);
        Assert.Equal(2, GlobalObject.gGetCostumeSuit[0]);
        Assert.Equal(new[] { 2, 0, 2 }, new[] { GlobalObject.gGetCostume[0], GlobalObject.gGetCostume[1], GlobalObject.gGetCostume[12] });
        Assert.Equal(1, GlobalObject.gGetCostumeSuit[1]);
    }
}
