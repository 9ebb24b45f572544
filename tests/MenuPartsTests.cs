/*
 * Tests small menu components directly: option button backgrounds, number images, the star line,
 * particle and animator triggers, and the sound manager. Each test loads the menu, then either
 * sends commands through the host or calls the component's methods after finding it by name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuPartsTests : GameTest
{
    [Fact]
    public void OptionButtonBacksCycleOverTheActiveButtons()
    {
        // Backgrounds are numbered over the active buttons in order. After returning to the area
        // list and reopening the options, PresentButton is counted and OpeningButton shifts from
        // 01 to 02.
        StartOn("Menu", () => GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent2, 1));
        Do("click OptionButton");
        Assert.Contains("OptionMenu/SoundButton: OptionButtonBack00", Show());
        Assert.Contains("OptionMenu/OpeningButton: OptionButtonBack01", Show());
        Do("click AreaButton", "click OptionButton");
        Assert.Contains("OptionMenu/PresentButton: OptionButtonBack01", Show());
        Assert.Contains("OptionMenu/OpeningButton: OptionButtonBack02", Show());
        Do("click PresentButton");
        Assert.Contains("PresentPage02Button", Show());
    }

    [Fact]
    public void StageLayoutPartsShowNumbersChangeTheLineOnceAndPlayTheirEffects()
    {
        StartOn("Menu", () => { });
        Do("click ListItem(Clone)");
        var shown = Show();
        Assert.Contains("StageButton6/StageNumber/NormalNumber: 6", shown);
        Assert.Contains("StageButton6/StageNumber/PerfectNumber: Number06", shown);
        var number = Find<NumToImage>("StageButton6/StageNumber/PerfectNumber");
        // SetUp keeps its value within 0 to 9: 12 shows Number09 and -1 shows Number00.
        number.SetUp(12);
        Assert.Equal("Number09", number.GetComponent<Image>().sprite.name);
        number.SetUp(-1);
        Assert.Equal("Number00", number.GetComponent<Image>().sprite.name);

        // The line colour changes only once: after the sent message makes Line3 yellow, a direct
        // call with red leaves it yellow.
        Do("send StarLine StarLineChengeColor");
        Assert.Equal(Color.yellow, Find<Image>("StarLine/Line3").color);
        Find<StageStarLine>("StarLine").ChengeColor(Color.red);
        Assert.Equal(Color.yellow, Find<Image>("StarLine/Line3").color);

        Do("send ClearEffect ParticlePlay");
        Assert.Equal(1, Find<ParticleSystem>("ClearEffect").playCount);
        // Setting PlayTrigger sets AreaAllClear on the stage buttons within the next frames and
        // then clears PlayTrigger itself.
        Find<CallAnimators>("StageSelectArea1(Clone)").PlayTrigger = true;
        Do("wait 0.1");
        Assert.Equal(true, Find<Animator>("StageButton4").parameters["AreaAllClear"]);
        Assert.False(Find<CallAnimators>("StageSelectArea1(Clone)").PlayTrigger);
    }

    [Fact]
    public void SoundManagerIgnoresUnknownSoundsAndKeepsTheMusicVolumeInRange()
    {
        // A stored volume of 3 is clamped to 1.0 on load, and the BGM source uses the clamped
        // value.
        StartOn("Menu", () => GlobalObject.gBGMVolume = 3);
        Assert.Equal(1.0, GlobalObject.gBGMVolume);
        Assert.Equal(1f, Find<AudioSource>("SoundManager/BGM0").volume);
        int plays = Find<AudioSource>("SoundManager/SE2").playCount;
        // Indices 4 and -1 are ignored, so only the call with 2 raises SE2's play count.
        SoundManager.instance.PlaySE(4);
        SoundManager.instance.PlaySE(-1);
        SoundManager.instance.PlaySE(2);
        Assert.Equal(plays + 1, Find<AudioSource>("SoundManager/SE2").playCount);

        // Playing BGM 2 stops BGM0, and StopBGM stops the current track.
        SoundManager.instance.PlayBGM(2);
        Assert.False(Find<AudioSource>("SoundManager/BGM0").isPlaying);
        SoundManager.instance.StopBGM();
        Assert.False(Find<AudioSource>("SoundManager/BGM2").isPlaying);
    }
}
