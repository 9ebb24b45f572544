/*
 * Checks when the daily bonus popup appears and what it grants. Before the menu loads, a test
 * writes the last claimed day into DailyBonus1 and the streak count into DailyBonus2, then waits
 * out the popup's delay. Day numbers come from the shifted clock that Today computes, so the tests
 * hold whatever the real date is.
 */
using System;
using Xunit;

public class DailyBonusTests : GameTest
{
    /// <summary>
    /// Subtracts three hours in milliseconds from GetTime and divides by 86400000 ms per day, so
    /// the day number changes at 03:00.
    /// </summary>
    static int Today => (int)((GlobalObject.GetTime() - 10800000) / 86400000);

    [Fact]
    public void TheNextDaysBonusComesFourSecondsIntoTheMenuOnce()
    {
        // The last claim was yesterday with a streak of 2, so this visit is day 3: 20 stars and
        // one of item 0, and the streak becomes 3. The popup is not yet shown at 3.8 s but is
        // shown at 4.1 s.
        StartOn("Menu", () => { GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1, Today - 1); GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2, 2); });
        Do("wait 3.8");
        Assert.DoesNotContain("DailyBonus_Text", Show());
        Do("wait 0.3");
        var shown = Show();
        Assert.Contains("DailyBonus_Text: 通算デイリーボーナス3日目 |  | 「<color=#23EAFFFF>ホシ×20</color>」ゲット！ | 「<color=#23EAFFFF>こんぺいとう×1</color>」ゲット！", shown);
        // The close button starts disabled and becomes usable after a further half second.
        Assert.Contains("DailyBonusCloseButton: not interactable", shown);
        Assert.Equal(20, GlobalObject.gGetHoshiNumberTotal);
        Assert.Equal(1, GlobalObject.gItemInventory[0]);
        Assert.Equal(Today, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1));
        Assert.Equal(3, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2));
        Do("wait 0.5", "click DailyBonusCloseButton");
        Assert.DoesNotContain("DailyBonus", Show());

        // Reopening the menu on the same day must not pay again, so the star total stays at 20.
        Host.Start("Menu");
        Do("wait 5");
        Assert.DoesNotContain("DailyBonus_Text", Show());
        Assert.Equal(20, GlobalObject.gGetHoshiNumberTotal);
    }

    [Fact]
    public void AMissedDayStartsTheStreakOverAndALongStreakKeepsTheLastDaysBonus()
    {
        // A last claim two days ago breaks the streak, so the count restarts at day 1 with 10
        // stars even though it stood at 5.
        StartOn("Menu", () => { GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1, Today - 2); GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2, 5); });
        Do("wait 4.1");
        Assert.Contains("通算デイリーボーナス 1 日目", Show());
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2));
        Assert.Equal(10, GlobalObject.gGetHoshiNumberTotal);

        // StartOn reloads the saved data, so the first part's 10 stars carry over. Day 10 then
        // adds 50 stars and brings item 0 to 3.
        StartOn("Menu", () => { GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1, Today - 1); GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2, 9); });
        Do("wait 4.1");
        Assert.Contains("通算デイリーボーナス10日目", Show());
        Assert.Equal(10 + 50, GlobalObject.gGetHoshiNumberTotal);
        Assert.Equal(3, GlobalObject.gItemInventory[0]);
    }

    [Fact]
    public void TheDayTurnsAtThreeInTheMorning()
    {
        // Both values are milliseconds on the same tick scale. The offset moves the game clock to
        // 02:59 today, one minute before the day turns, so no bonus is due.
        long now = DateTime.Now.Ticks / 10000;
        long today = DateTime.Today.Ticks / 10000;
        StartOn("Menu", () =>
        {
            GlobalObject.SetAdditionalTime(today + (2 * 60 + 59) * 60000 - now);
            GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1, Today);
        });
        Do("wait 4.1");
        Assert.DoesNotContain("DailyBonus_Text", Show());
        // The new offset moves the clock past 03:00, so a new day begins and the popup appears
        // after a short wait.
        GlobalObject.SetAdditionalTime(2 * 60000);
        Do("wait 0.1");
        Assert.Contains("DailyBonus_Text", Show());
    }
}
