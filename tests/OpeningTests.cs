/*
 * Checks that taps during a page's scrolling are ignored, so three quick taps reach only story
 * page 2.
 */
using Xunit;

public class OpeningTests : GameTest
{
    [Fact]
    public void TapsWhileAPageScrollsAreIgnored()
    {
        Host.Start("OP");
        Do("click TapArea", "click TapArea", "click TapArea", "wait 3");
        Assert.Contains("Subtitling: Story page 2", Show());
    }
}
