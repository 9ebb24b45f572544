/*
 * StageTest gives stage tests the runner and its position and state, and a way to run until it
 * reaches a point. It also provides StartStage, which enters a stage from the menu, and
 * ClearStage, which makes the two jumps a clear needs. StageTests uses these to play stage 1-1
 * from the menu through its tutorial, the pit and the Stumble block to the result and back to
 * stage select. It checks the star counter and slider, the stored score and the menu's star count.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Plays the stage as a player does: watching the runner and tapping when it gets somewhere.</summary>
public abstract class StageTest : GameTest
{
    /// <summary>
    /// Found by type on every read, so it returns the runner of the current stage after a reload.
    /// </summary>
    protected static Player Player => (Player)UnityEngine.Object.FindObjectOfType(typeof(Player));
    protected static float X => Player.transform.position.x;
    protected static Player.EGameState State => Player.getStatus();

    protected void RunTo(float x)
    {
        // Steps 0.05 seconds at a time until X reaches x; the 1000-step cap (50 seconds) stops a
        // stuck runner from hanging the test, and the loop then just returns.
        for (int i = 0; i < 1000 && X < x; i++) Do("wait 0.05");
    }

    /// <summary>Opens a stage of area 1 from the menu with the tutorials seen, and waits out the countdown.</summary>
    protected void StartStage(int stage = 1, Action setUp = null)
    {
        StartOn("Menu", () =>
        {
            // Each pair is a flag index and its value, marking the tutorials as seen; setUp runs
            // afterwards, so it can override them.
            foreach (var (flag, value) in new[] { (1, 4), (5, 1), (6, 2), (7, 1) }) GlobalObject.SetFlag(flag, value);
            setUp?.Invoke();
        });
        // 1.1 seconds for the stage to load, then 4.6 seconds for the countdown to finish.
        Do("click ListItem(Clone)", "click StageButton" + stage, "wait 1.1", "wait 4.6");
    }

    /// <summary>Jumps the pit and the Stumble block and runs on to x, by default into the goal.</summary>
    protected void ClearStage(float x = 56)
    {
        // A tap at 18.8 clears the pit and a tap at 38.5 clears the Stumble block; 56 runs into
        // the goal.
        RunTo(18.8f);
        Do("tap");
        RunTo(38.5f);
        Do("tap");
        RunTo(x);
    }
}

public class StageTests : StageTest
{
    [Fact]
    public void ARunFromTheMenuJumpsThePitEatsTheStarsAndReachesTheResult()
    {
        // Only the menu tutorial flags are set here, so the stage opens on Tutorial1.
        StartOn("Menu", () => { GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAreaSelect, 1); GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1, 2); GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect2, 1); });
        Do("click ListItem(Clone)", "click StageButton1", "wait 1.1");
        Assert.Equal("01_1", Scenes);
        Assert.Equal(Player.EGameState.eTutorial, State);
        Assert.Contains("Tutorial1(Clone)/TutorialCloseButton", Show());
        Assert.Contains("StageStart/Text: Stage 1-1", Show());
        Do("click TutorialCloseButton", "wait 0.1");
        Assert.Equal(Player.EGameState.eReady, State);
        Do("wait 4.6");
        Assert.Equal(Player.EGameState.eMove, State);

        RunTo(18.8f);
        Assert.Contains("GameCanvas(Clone)/Num: 5", Show());
        // With 5 stars the slider reads 5/6, about 0.833.
        Assert.Equal(5f / 6, Find<UnityEngine.UI.Slider>("GameCanvas(Clone)/HoshiSlider").value, 3);
        Do("tap");
        Assert.Equal(Player.EGameState.eJumpUp, State);
        RunTo(25);
        Assert.Equal(Player.EGameState.eMove, State);
        Assert.Contains("GameCanvas(Clone)/Num: 7", Show());
        RunTo(38.5f);
        Assert.Contains("GameCanvas(Clone)/Num: 10", Show());
        Do("tap");
        RunTo(56);
        Assert.Equal(Player.EGameState.eStageClear, State);
        Do("wait 2");

        Assert.Equal("01_1,Result", Scenes);
        Assert.Equal(10, GlobalObject.GetScore(0, 0));
        Assert.Equal(1102, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagStageClear));
        var shown = Show();
        Assert.Contains("ResultTitle: エリア1「Area01」 | ステージ1", shown);
        Assert.DoesNotContain("GameCanvas", shown);
        Do("wait 2.1");
        Assert.Contains("ResultWindow/ScoreText: 10", Show());
        // After the 2.1 second count-up the score reads 10 and the Achieve animation is set to
        // play.
        Assert.Equal(true, Find<Animator>("ResultWindow/Achieve").parameters["Play"]);

        Do("click BackToStagesButton");
        Assert.Equal("Menu", Scenes);
        shown = Show();
        Assert.Contains("StageButton1/StageStarGetStarNum: 10", shown);
        // Back on the menu, stage 1 shows 10 stars, none of these menu screens are open, and no
        // engine errors were logged.
        foreach (var screen in new[] { "CharaIntroMenu", "ProfileMenu", "PlayingMenu", "SoundSettingMenu", "rightArea" }) Assert.DoesNotContain(screen, shown);
        Assert.Empty(Engine.Errors);
    }
}
