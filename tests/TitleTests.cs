/*
 * Checks the title scene's routes: the opening story on first start, Escape quitting on Android,
 * the credits and information buttons, and the debug menu switches. Each test starts the host on
 * Title (or DebugMenu), clicks, and reads the loaded scenes, flags and the menu mode stored in
 * gGameScene.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheOpeningPageByPageThenTheMenu()
    {
        Host.Start("Title");
        Assert.Contains("text Canvas/VerText: Ver.1.0.1", Show());

        Do("click StartButton");
        Assert.Equal("OP", Scenes);
        // The first start goes through the opening and sets eGameFlagOP to 1; each tap plus 2
        // seconds moves to the next of four pages, and the last tap loads the menu in area select.
        Assert.Equal(1, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagOP));
        Assert.Contains("Subtitling: Story page 1", Show());

        Do("click TapArea", "wait 2");
        Assert.Contains("Subtitling: Story page 2", Show());
        Do("click TapArea", "wait 2", "click TapArea", "wait 2");
        Assert.Contains("Subtitling: Story page 4", Show());
        Do("click TapArea");
        Assert.Equal("Menu", Scenes);
        Assert.Equal(MenuControl.EMenuMode.eMenuModeAreaSelect, GlobalObject.gGameScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EscapeSavesAndQuitsOnAndroidAndTheNextStartSkipsTheOpening()
    {
        Host.Platform = RuntimePlatform.Android;
        Host.Start("DebugMenu");
        // After the debug menu's Flag00 click, Close returns to Title, Escape there quits on
        // Android, and the next start goes straight to Menu.
        Do("click FlagsButton", "click Flag00", "click CloseButton");
        Assert.Equal("Title", Scenes);

        Do("key Escape");
        Assert.True(Host.Quit);

        Host.Start("Title");
        Do("click StartButton");
        Assert.Equal("Menu", Scenes);
    }

    [Fact]
    public void EscapeDoesNothingWhereThePlatformHasNoBackKey()
    {
        Host.Start("Title");
        Do("key Escape");
        // On the default platform Escape leaves the game running.
        Assert.False(Host.Quit);
    }

    [Fact]
    public void CreditsAndInformationOpenTheOpeningFirstAndLaterTheirMenuScreens()
    {
        Host.Start("Title");
        Do("click InformationButton");
        // Before anything is saved, Information leads into the opening.
        Assert.Equal("OP", Scenes);

        GlobalObject.SaveGameData();
        Host.Start("Title");
        Do("click CreditsButton");
        Assert.Equal("Menu", Scenes);
        // After a save, Credits opens the menu's credits viewer and sets gReturnTitle, and
        // Information then opens the news screen.
        Assert.Equal(MenuControl.EMenuMode.eMenuModeCreditsViewer, GlobalObject.gGameScene);
        Assert.True(GlobalObject.gReturnTitle);

        Host.Start("Title");
        Do("click InformationButton");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeNewsInformation, GlobalObject.gGameScene);
    }

    [Fact]
    public void DebugMenuOpensFromTheTitleAndItsButtonsSwitchOff()
    {
        Host.Start("Title");
        // OnClickDebugMenuOff clears bDebug, and OnClickDebugMenuOpen loads the DebugMenu scene.
        GlobalObject.instance.bDebug = true;
        Do("send TitleScene OnClickDebugMenuOff");
        Assert.False(GlobalObject.instance.bDebug);

        Do("send TitleScene OnClickDebugMenuOpen");
        Assert.Equal("DebugMenu", Scenes);
    }
}
