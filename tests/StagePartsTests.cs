/*
 * Checks the stage's moving parts: the camera following the runner, background layers and sky
 * scrolling, the goal pan, the treasure box, the rising floors, and the sound and jump effects.
 * Each test starts stage 1-1 through StartStage, runs or waits a measured distance or time, and
 * compares positions, component flags or counters against the expected motion.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StagePartsTests : StageTest
{
    /// <summary>
    /// Looks up the camera by name each time it is read.
    /// </summary>
    static Transform Camera => GameObject.Find("Main Camera").transform;

    [Fact]
    public void TheCameraLeadsTheRunnerAndTheLayersMoveSlowerThanIt()
    {
        StartStage();
        RunTo(6);
        // The camera stays 5 ahead of the runner and 1 above it.
        Assert.Equal(X + 5, Camera.position.x, 3);
        Assert.Equal(Player.transform.position.y + 1, Camera.position.y, 3);
        float runner = X, mountains = GameObject.Find("Mountains").transform.position.x;
        Do("wait 1");
        // The mountains move (1 - 1/32) of the runner's distance; for example, a runner that moves
        // 4 shifts them by 3.875.
        Assert.Equal((X - runner) * (1 - 0.03125f), GameObject.Find("Mountains").transform.position.x - mountains, 2);
    }

    [Fact]
    public void AtTheGoalTheCameraPansUpToItAndStops()
    {
        StartStage();
        var goal = GameObject.Find("GoalPoint");
        // The goal is raised to y 8, and its collider is moved down by 6, so the trigger stays at
        // y 2 on the runner's path while the camera pans up to 8 and holds there.
        goal.transform.position = new Vector3(55, 8);
        goal.GetComponent<BoxCollider2D>().offset = new Vector2(0, -6);
        ClearStage();
        Do("wait 4");
        float y = Camera.position.y;
        Assert.Equal(8, y, 0);
        Do("wait 1");
        Assert.Equal(y, Camera.position.y);
    }

    [Fact]
    public void TheTreasureBoxOpensOnceAndItsStarsFlyToTheCounter()
    {
        StartStage();
        RunTo(18.8f);
        Do("tap");
        RunTo(29);
        // The box is reached at 29 with 7 stars; its collider turns off so it opens only once, and
        // 1.5 seconds later its stars have flown to the counter (10), BoxStar1 is gone and the
        // sparkle stops emitting.
        Assert.Contains("GameCanvas(Clone)/Num: 7", Show());
        Do("wait 0.1");
        Assert.False(GameObject.Find("TreasureBox").GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(true, GameObject.Find("TreasureBox").GetComponent<Animator>().parameters["IsOpen"]);
        Do("wait 1.5");
        Assert.Contains("GameCanvas(Clone)/Num: 10", Show());
        Assert.Null(GameObject.Find("BoxStar1"));
        Assert.False(GameObject.Find("BoxSparkle").GetComponent<ParticleSystem>().emission.enabled);
    }

    [Fact]
    public void RisingFloorsRunBetweenTheirEnterAndExitTriggers()
    {
        StartStage();
        var spawn = GameObject.Find("UpperFloorSpawn").GetComponent<UpperFloorSpawn>();
        // The three floors start stacked at local y 0, 3 and 6.
        Assert.Equal(new[] { 0f, 3f, 6f }, new[] { 1, 2, 3 }.Select(i => GameObject.Find("UpperFloor" + i).transform.localPosition.y));
        // Stopping at 44.5 leaves the runner past the enter trigger, so the floors rise about 3
        // per second (1.4 to 1.55 in half a second) until the exit trigger before 48.5 stops them.
        ClearStage(44.5f);
        Assert.True(spawn.isPlay);
        float y = GameObject.Find("UpperFloor1").transform.localPosition.y;
        Do("wait 0.5");
        Assert.InRange(GameObject.Find("UpperFloor1").transform.localPosition.y - y, 1.4f, 1.55f);
        RunTo(48.5f);
        Assert.False(spawn.isPlay);
    }

    [Fact]
    public void DecorationsScrollHoldStillRiseAndPlayTheirSound()
    {
        StartStage();
        // Each SoundPlay message plays the clip at volume 0.25, so two sends count two plays.
        Do("send CountSound SoundPlay", "send CountSound SoundPlay");
        Assert.Equal(0.25f, Find<AudioSource>("CountSound").volume);
        Assert.Equal(2, Find<AudioSource>("CountSound").playCount);
        var sky = GameObject.Find("BackGround").GetComponent<SpriteRenderer>().material;
        float offset = sky.mainTextureOffset.x;
        Do("wait 1");
        // The sky texture scrolls 0.01 per second.
        Assert.Equal(offset + 0.01f, sky.mainTextureOffset.x, 3);

        Do("tap");
        // A tap spawns the ground jump effect, which rises about 1 per second and is removed
        // within 1.1 seconds.
        var effect = GameObject.Find("GroundJumpEffect(Clone)").transform;
        float start = effect.position.y;
        Do("wait 0.5");
        Assert.Equal(start + 0.5f, effect.position.y, 1);
        Do("wait 0.6");
        Assert.Null(GameObject.Find("GroundJumpEffect(Clone)"));
    }
}
