using Xunit;

public class OpeningTests : GameTest
{
    [Fact]
    public void ReplayFromTheOptionsReturnsToTheOptionMenu()
    {
        Host.Start("OP");
        GlobalObject.SetFlag(0, 2);
        Do("click TapArea", "wait 2", "click TapArea", "wait 2", "click TapArea", "wait 2", "click TapArea");
        Assert.Equal("Menu", Scenes);
        Assert.Equal(MenuControl.EMenuMode.eMenuModeOptionMenu, GlobalObject.gGameScene);
    }

    [Fact]
    public void TapsWhileAPageScrollsAreIgnored()
    {
        Host.Start("OP");
        Do("click TapArea", "click TapArea", "click TapArea", "wait 3");
        Assert.Contains("Subtitling: Story page 2", Show());
    }
}
