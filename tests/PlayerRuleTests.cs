/*
 * Checks how the runner's game state reacts to tutorials, a wall, the Stumble block, gimmick
 * messages and the forced-clear commands. Each test opens a stage with StartStage, drives it with
 * timed Do steps, and reads the runner through the State and X helpers and the global flag and
 * score tables. Steps within a test build on the position and state left by the earlier ones.
 */
using UnityEngine;
using Xunit;

public class PlayerRuleTests : StageTest
{
    [Fact]
    public void TutorialsGateTheStartOnTheirStages()
    {
        // The setup delegate runs after StartStage's own flag writes, so setting
        // eGameFlagFirstAction1 to 0 here overrides them and brings the first tutorial back.
        StartStage(5, () => GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1, 0));
        Assert.Equal(Player.EGameState.eTutorial, State);
        Assert.Contains("Tutorial1(Clone)", Show());
        Do("click TutorialCloseButton", "wait 0.1");
        // Closing Tutorial1 sets its flag to 4 and opens Tutorial2, and the state stays eTutorial
        // until that second window is closed too.
        Assert.Equal(4, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1));
        Assert.Contains("Tutorial2(Clone)", Show());
        Assert.Equal(Player.EGameState.eTutorial, State);
        Do("click TutorialCloseButton", "wait 0.1");
        Assert.Equal(4, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2));
        Assert.Equal(Player.EGameState.eReady, State);

        // Stage 2 gets no setup override and starts running straight after the countdown.
        StartStage(2);
        Assert.Equal(Player.EGameState.eMove, State);
        Assert.Equal(0, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2));
    }

    [Fact]
    public void AWallIsNoFloorToLandOnAndABodyStuckAgainstItIsKnockedBack()
    {
        StartStage();
        // Layer 8 and the Ground tag make the wall collide like ground; a 1 by 6 box centred at
        // (10.5, 3) covers x 10 to 11 and y 0 to 6.
        var wall = new GameObject("Wall") { tag = "Ground", layer = 8 };
        wall.transform.position = new Vector3(10.5f, 3);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 6);
        RunTo(8.3f);
        Assert.Contains("GameCanvas(Clone)/Num: 3", Show());
        // The jump from about x 8.3 ends pressed against the wall at x 9.31, still above y 0.5 and
        // falling, and the runner then goes back to eMove without getting any further.
        Do("tap", "wait 0.55");
        Assert.Equal(9.31f, X, 2);
        Assert.True(Player.transform.position.y > 0.5f);
        Assert.Equal(Player.EGameState.eJumpDown, State);
        Do("wait 0.5");
        Assert.Equal(Player.EGameState.eMove, State);
        Assert.Equal(9.31f, X, 2);

        // Staying pressed against the wall ends in knock back or down, pushes the runner behind x
        // 9 and spawns the star-loss effect.
        Do("wait 1.4");
        Assert.True(State == Player.EGameState.eKnockBack || State == Player.EGameState.eDown);
        Assert.True(X < 9);
        Assert.NotNull(GameObject.Find("hoshiLoseEffect(Clone)"));
    }

    [Fact]
    public void AStumbleKnocksTheRunnerBackItGetsUpAndTheResultShowsTheKeptStars()
    {
        StartStage();
        // Tapping at 18.8 clears the pit, while running on to 38.9 without a tap makes the runner
        // hit the Stumble block.
        RunTo(18.8f);
        Do("tap");
        RunTo(38.9f);
        Do("wait 0.2");
        Assert.True(State == Player.EGameState.eKnockBack || State == Player.EGameState.eDown);
        Assert.True(X < 39);
        Assert.Contains("GameCanvas(Clone)/Num: 9", Show());
        // After 3.5 seconds the runner is up again and running.
        Do("wait 3.5");
        Assert.Equal(Player.EGameState.eMove, State);

        // This time a tap at 38.5 jumps the block, and the run ends with the 9 kept stars stored
        // as score (0, 0) and shown on the result.
        RunTo(38.5f);
        Do("tap");
        RunTo(56);
        Do("wait 2", "wait 2.1");
        Assert.Equal(9, GlobalObject.GetScore(0, 0));
        Assert.Contains("ResultWindow/ScoreText: 9", Show());
    }

    [Fact]
    public void GimmickCallsMoveTheRunner()
    {
        StartStage();
        // Each "send" calls the named handler on the Player object: springJump 20 gives a high
        // jump, forceReflection 2 throws the runner up and backwards faster than 7 units per
        // second, and forceAccelator pushes it forward above 8.
        Do("send Player springJump 20");
        Assert.Equal(Player.EGameState.eHighJumpUp, State);
        Do("wait 1.5");
        Assert.Equal(Player.EGameState.eMove, State);

        Do("send Player forceReflection 2");
        var v = Player.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(Player.EGameState.eJumpUp, State);
        Assert.True(v.x < -7 && v.y > 0);
        Do("wait 1.5", "send Player forceAccelator 6 30", "wait 0.05");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.x > 8);

        // attach holds the runner in eWait until off lets it run again.
        Do("send Player attach");
        Assert.Equal(Player.EGameState.eWait, State);
        Do("send Player off");
        Assert.Equal(Player.EGameState.eMove, State);
    }

    [Fact]
    public void ForcedClearsRecordTheMarkOrAtLeastOneStar()
    {
        // The forced perfect clear of stage 1 writes 6 to score (0, 0); the 9 preset for (0, 1)
        // belongs to stage 2.
        StartStage(1, () => GlobalObject.SetScore(0, 1, 9));
        Do("send Player OnClickForceStageClear");
        Assert.Equal(Player.EGameState.eStageClear, State);
        Assert.Equal(6, GlobalObject.GetScore(0, 0));

        StartStage(2);
        // A forced normal clear of stage 2 stores 1 in (0, 1), and Host.Start(null) shows that
        // this value was saved.
        Do("send Player OnClickForceStageNormalClear");
        Assert.Equal(1, GlobalObject.GetScore(0, 1));
        Host.Start(null);
        Assert.Equal(1, GlobalObject.GetScore(0, 1));
    }
}
