/*
 * Checks the retry flow after the runner falls into the pit. Falling leads to eRetryGame and then
 * to the Retry scene over the stage. Accepting costs one stamina point and restarts, refusing
 * returns to stage select, and with too little stamina only a single message window opens.
 */
using Xunit;

public class RetryTests : StageTest
{
    [Fact]
    public void AFallIntoThePitLeadsToRetryWhichPlaysAgainOrGoesBack()
    {
        StartStage();
        // Without a tap at 18.8 the runner falls into the pit before 20.5; the Retry scene is
        // added later, and stamina is still 6 at that point.
        RunTo(20.5f);
        Do("wait 1");
        Assert.Equal(Player.EGameState.eRetryGame, State);
        Do("wait 1.5");
        Assert.Equal("01_1,Retry", Scenes);
        Assert.Equal(6, GlobalObject.gStamina);

        // RetryOk unloads the Retry scene, takes one stamina point (6 to 5) and restarts the
        // countdown.
        Do("click RetryOk", "wait 0.1");
        Assert.Equal("01_1", Scenes);
        Assert.Equal(5, GlobalObject.gStamina);
        Assert.Equal(Player.EGameState.eReady, State);

        Do("wait 4.6");
        RunTo(20.5f);
        // RetryNo loads the menu in stage select, and no engine errors are logged along the way.
        Do("wait 2.5", "click RetryNo");
        Assert.Equal("Menu", Scenes);
        Assert.Equal(MenuControl.EMenuMode.eMenuModeStageSelect, Find<MenuControl>("MenuControl").MenuMode);
        Assert.Empty(UnityEngine.Engine.Errors);
    }

    [Fact]
    public void WithoutStaminaRetryOnlyShowsItsWindowOnce()
    {
        // With gStamina at 1 the retry is refused with the stamina message, and a second click
        // does not stack another window.
        StartStage(1, () => GlobalObject.gStamina = 1);
        RunTo(20.5f);
        Do("wait 2.5");
        Do("click RetryOk", "click RetryOk");
        Assert.Equal("01_1,Retry", Scenes);
        var shown = Show();
        Assert.Contains("CommonWindow(Clone)/CommonMesText: スタミナがなくなったよ | こんぺいとうで回復しよう", shown);
        Assert.DoesNotContain("CommonWindow(Clone)#2", shown);
        Do("click CommonOkButton");
        Assert.DoesNotContain("CommonWindow", Show());
    }
}
