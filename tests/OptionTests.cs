/*
 * Walks through the pages of the option menu: profile counts, how-to-play paging, volume and
 * notice settings, information pages, external links and the opening replay. It also checks the
 * back navigation to the title. Links, mail and sharing stay inside the process because the host
 * prints them, and the tests search Printed for the expected lines.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OptionTests : GameTest
{
    [Fact]
    public void ProfileCountsCloseUpAndShare()
    {
        // One extra released area, two scored stages and five plays. The profile expects 2 of 6
        // areas and 2 normal clears out of 36 stages. Only the score of 6 counts as a perfect
        // clear, so perfect clears are 1 of 36, with 1 of 13 characters and 0 of 24 costumes.
        StartOn("Menu", () =>
        {
            GlobalObject.gArea[1] = 1;
            GlobalObject.SetScore(0, 0, 6);
            GlobalObject.SetScore(0, 1, 1);
            GlobalObject.gPlayingTimes = 5;
        });
        Do("click OptionButton", "click ProfileButton");
        var shown = Show();
        Assert.Contains("ProfHoshikuiName: Chara01", shown);
        Assert.Contains("ProfCostumeName: なし", shown);
        Assert.Contains("ProfReleaseArea: 2/6", shown);
        Assert.Contains("ProfNormalClear: 2/36", shown);
        Assert.Contains("ProfPerfectClear: 1/36", shown);
        Assert.Contains("ProfHoshikuiNumber: 1/13", shown);
        Assert.Contains("ProfCostumeNumber: 0/24", shown);
        Assert.Contains("ProfPlayingCount: 5", shown);

        // The close-up view opens from the profile, and its return button removes it again.
        Do("click CloseUpButton");
        Assert.Contains("ProfileCloseUpMenu/CloseUpImage", Show());
        Do("click CloseUpReturnButton");
        Assert.DoesNotContain("ProfileCloseUpMenu", Show());

        // Sharing writes screenshot.png into the data folder and prints the share text followed by
        // that file's path.
        Do("click ShareButton");
        Assert.True(File.Exists(Path.Combine(DataPath, "screenshot.png")));
        Assert.Contains("Share: ホシクイゲームアプリ http://www.stargame.example/smartphone/hoshikui/ " + DataPath + "/screenshot.png", Printed.ToString());
    }

    [Fact]
    public void HowToPlayPagesStepWithinTheirGroups()
    {
        StartOn("Menu", () => { });
        // The how-to-play index has no page counter until a group is opened. Each group pages
        // within itself and wraps: ManualFrom6 has 2 pages, and PrevArrow on the first page of the
        // ManualFrom8 group goes to its fifth page, ManualPage12.
        Do("click OptionButton", "click HowToPlayButton");
        Assert.DoesNotContain("PlayingMenuPageText", Show());
        Do("click ManualFrom6");
        Assert.Contains("PlayingMenuPageText: 1/2", Show());
        Assert.Contains("PlayingMenu/ManualPage6", Show());
        Do("click NextArrow");
        Assert.Contains("PlayingMenuPageText: 2/2", Show());
        Do("click NextArrow");
        Assert.Contains("PlayingMenu/ManualPage6", Show());
        Do("click BackButton", "click ManualFrom8", "click PrevArrow");
        Assert.Contains("PlayingMenuPageText: 5/5", Show());
        Assert.Contains("PlayingMenu/ManualPage12", Show());
        // Two presses of Back leave the manual page and then the index, returning to the options.
        Do("click BackButton", "click BackButton");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeOptionMenu, Find<MenuControl>("MenuControl").MenuMode);
    }

    [Fact]
    public void SoundSlidersSetTheVolumesAndNoticeSwitchesAreKeptAsBits()
    {
        StartOn("Menu", () => { });
        // Each slider sets both the stored volume and the matching audio source's volume.
        Do("click OptionButton", "click SoundButton", "slider BGMSlider 0.2", "slider SESlider 0.9");
        Assert.Equal(0.2, GlobalObject.gBGMVolume, 3);
        Assert.Equal(0.9, GlobalObject.gSEVolume, 3);
        Assert.Equal(0.2f, Find<AudioSource>("SoundManager/BGM0").volume, 3);
        Assert.Equal(0.9f, Find<AudioSource>("SoundManager/SE0").volume, 3);

        // Notice switches 0 and 2 set bits 1 and 4, which are stored together as 5 in one flag.
        // Saving returns to the options.
        Do("click BackButton", "click NoticeButton", "slider NoticeSlider0 1", "slider NoticeSlider2 1", "click NoticeSaveButton");
        Assert.Equal(5, GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagLocalNoticeSetting));
        Assert.Equal(MenuControl.EMenuMode.eMenuModeOptionMenu, Find<MenuControl>("MenuControl").MenuMode);
    }

    [Fact]
    public void PagesLinksAndTheOpeningReplayReturnToTheOptions()
    {
        // Only the first present flag is set, so only the first present page is offered.
        StartOn("Menu", () => GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent1, 1));
        Do("click OptionButton", "click CreditsButton");
        Assert.Contains("CreditsText: Staff", Show());
        Do("click BackButton", "click NewsButton");
        Assert.Contains("NewsText: No news today", Show());
        Do("click BackButton", "click PresentButton");
        Assert.Contains("PresentPage01Button", Show());
        Assert.DoesNotContain("PresentPage02Button", Show());
        // Each link is printed as an OpenURL line, and the mail subject is percent-encoded.
        Do("click PresentPage01Button", "click BackButton", "click SupportMailButton", "click WebSiteButton");
        var printed = Printed.ToString();
        Assert.Contains("OpenURL: http://www.studio.example/present/clear-present.html", printed);
        Assert.Contains("OpenURL: mailto:support@studio.example?subject=%E4%BB%B6%E5%90%8D", printed);
        Assert.Contains("OpenURL: http://www.studio.example/smartphone/", printed);

        // The trade-law page and the opening replay both return to the options. The two-second
        // waits between the four taps let each page finish scrolling, so no tap is ignored.
        Do("click TradeLawButton", "click TradeLawQuitButton");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeOptionMenu, Find<MenuControl>("MenuControl").MenuMode);
        Do("click OpeningButton");
        Assert.Equal("OP", Scenes);
        Do("click TapArea", "wait 2", "click TapArea", "wait 2", "click TapArea", "wait 2", "click TapArea");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeOptionMenu, Find<MenuControl>("MenuControl").MenuMode);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BackLeadsToTheTitleFromTheAreaSelectAndFromWhatTheTitleOpened()
    {
        // Back from the options leads to the area select, and Back from there leads to the Title
        // scene.
        StartOn("Menu", () => { });
        Do("click OptionButton", "click BackButton");
        Assert.Equal(MenuControl.EMenuMode.eMenuModeAreaSelect, Find<MenuControl>("MenuControl").MenuMode);
        Do("click BackButton");
        Assert.Equal("Title", Scenes);

        // With the OP flag set, opening the credits from the title and pressing Back returns to
        // the Title scene rather than to the options.
        GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagOP, 1);
        Do("click CreditsButton");
        Assert.Contains("CreditsText: Staff", Show());
        Do("click BackButton");
        Assert.Equal("Title", Scenes);
    }
}
