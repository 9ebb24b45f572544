/*
 * Checks the character and costume screens of the menu. Tests seed ownership arrays such as
 * gGetHoshikui and gGetCostume before the scene loads and navigate with click commands. They then
 * compare the scene dump, Animator parameters and the sprites on the menu model with what each
 * selection should produce. Some tests restart the host afterwards to prove that a choice survived
 * saving and loading.
 */
using System.Linq;
using Anima2D;
using UnityEngine;
using Xunit;

public class CharacterMenuTests : GameTest
{
    /// <summary>
    /// Loads every sprite in a Resources sheet and picks the one with the given name. Single throws
    /// if that name is missing or repeated, so the comparison fails loudly instead of comparing
    /// against null.
    /// </summary>
    static Sprite Part(string sheet, string part) => Resources.LoadAll<Sprite>(sheet).Single(s => s.name == part);

    [Fact]
    public void CharactersAreListedIntroducedBroughtAndMarkedFavourite()
    {
        // Owning character index 5 makes it appear as Chara06 in ListButton4 with icon
        // CharaIcon05, while the locked ListButton1 shows no image.
        StartOn("Menu", () => GlobalObject.gGetHoshikui[5] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist);
        Do("click CharaButton", "click CharacterSelectButton");
        var shown = Show();
        Assert.Contains("MenuPageText:  1/ 2", shown);
        Assert.Contains("ListButton4/CharaName: Chara06", shown);
        Assert.Contains("ListButton4/CharaImg: CharaIcon05", shown);
        Assert.DoesNotContain("ListButton1/CharaImg", shown);

        Do("click ListButton1");
        // A locked character shows its unlock condition and offers no BringButton.
        Assert.Contains("CharInfoDescText: ・条件 | エリア1のステージを４つクリアしてみよう", Show());
        Assert.DoesNotContain("BringButton", Show());

        Do("click BackButton", "click ListButton4");
        // The info page counts 13 entries and shows Chara06 as the fifth, so the listing skips
        // some indices.
        Assert.Contains("CharInfoPageText:  5/13", Show());
        // Favouriting stores state 3 for index 5. Bringing the character then makes it current and
        // swaps the menu model's head sprite to the one from sheet Character006.
        Do("click FavouriteButton");
        Assert.Equal(3, GlobalObject.gGetHoshikui[5]);
        Do("click BringButton");
        Assert.Equal(5, GlobalObject.GetHoshikui());
        Assert.Equal(MenuControl.EMenuMode.eMenuModeCharacterMenu, Find<MenuControl>("MenuControl").MenuMode);
        Assert.Same(Part("Sprites/Character/Character006", "head"), Find<SpriteRenderer>("MenuModel/Model/head").sprite);

        // Restarting the host with no scene reloads the save, so both the current character and
        // its favourite state must have been written.
        Host.Start(null);
        Assert.Equal(5, GlobalObject.GetHoshikui());
        Assert.Equal(3, GlobalObject.gGetHoshikui[5]);
    }

    [Fact]
    public void ListPagesWrapBothWaysAndSkipUnlistedCharacters()
    {
        // With the default ownership the list has two pages. NextArrow on page 2 wraps to page 1,
        // and PrevArrow2 on page 1 wraps back to page 2.
        StartOn("Menu", () => { });
        Do("click CharaButton", "click CharacterSelectButton", "click NextArrow");
        var shown = Show();
        Assert.Contains("MenuPageText:  2/ 2", shown);
        Assert.Contains("ListButton2/CharaName: Chara14", shown);
        Assert.Contains("ListButton4/CharaName: Chara19", shown);
        Assert.DoesNotContain("Slot5/wrap", shown);
        Do("click NextArrow");
        Assert.Contains("MenuPageText:  1/ 2", Show());
        Do("click PrevArrow2");
        Assert.Contains("MenuPageText:  2/ 2", Show());

        // Info paging also skips unlisted entries: the page after Chara14 is Chara18, two more
        // steps wrap to Chara01, and stepping back from there gives Chara19.
        Do("click ListButton2");
        Assert.Contains("CharInfoNameText: Chara14", Show());
        Do("click NextArrow");
        Assert.Contains("CharInfoNameText: Chara18", Show());
        Do("click NextArrow", "click NextArrow");
        Assert.Contains("CharInfoNameText: Chara01", Show());
        Do("click PrevArrow2");
        Assert.Contains("CharInfoNameText: Chara19", Show());

        // Index 19 is hidden until it gets a state. Once it is set to favourite, page 2 gains a
        // fifth entry, Chara20, with the star.
        GlobalObject.gGetHoshikui[19] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite;
        Do("click CharaButton", "click CharacterSelectButton", "click NextArrow");
        Assert.Contains("ListButton5/CharaName: Chara20", Show());
        Assert.Contains("ListButton5/MyFavaridStar: FavouriteStar", Show());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OwnedCostumesAreWornAndTakenOffOnTheModel()
    {
        // Owning costume index 2 shows Costume03 in ListButton2. ListButton0 has an empty name and
        // takes the costume off, so GetCostume returns -1.
        StartOn("Menu", () => GlobalObject.gGetCostume[2] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave);
        Do("click CharaButton", "click CostumeSelectButton");
        var shown = Show();
        Assert.Contains("MenuPageText:  1/ 3", shown);
        Assert.Contains("ListButton2/CharaName: Costume03", shown);
        Assert.Contains("ListButton0/CharaName: \n", shown.Replace("\r", ""));

        Do("click ListButton0");
        Assert.Equal(-1, GlobalObject.GetCostume());
        Do("click ListButton2");
        Assert.Equal(2, GlobalObject.GetCostume());
        // The short wait lets the model apply the costume: the hat mesh gets the Costume103
        // sprite, full alpha and sorting order 6.
        Do("wait 0.1");
        var hat = Find<SpriteMeshInstance>("SelectCostumeModel/Model/hut_Costume");
        Assert.Same(Part("Sprites/Costume/Costume103", "hut_Costume"), hat.spriteMesh.sprite);
        Assert.Equal(1f, hat.color.a);
        Assert.Equal(6, hat.sortingOrder);

        // Casting off returns GetCostume to -1 and hides the hat by setting its alpha to 0; the
        // mesh object stays in the scene.
        Do("click CostumeCastOffButton", "wait 0.1");
        Assert.Equal(-1, GlobalObject.GetCostume());
        Assert.Equal(0f, hat.color.a);
    }

    [Fact]
    public void TouchingTheMenuCharacterCyclesItsMotions()
    {
        StartOn("Menu", () => { });
        // Each touch advances the model's motion: MoveSpeed 4, then 8, then a jump whose
        // LandingTrigger is set only after about four seconds. Two more touches reach IdleTrigger.
        var anim = Find<Animator>("MenuModel/Model");
        Do("click MenuModelTouch");
        Assert.Equal(4f, anim.parameters["MoveSpeed"]);
        Assert.Equal(0f, anim.parameters["MoveBlend"]);
        Do("click MenuModelTouch");
        Assert.Equal(8f, anim.parameters["MoveSpeed"]);
        Do("click MenuModelTouch");
        Assert.Equal(true, anim.parameters["JumpTrigger"]);
        Assert.Equal(false, anim.parameters["LandingTrigger"]);
        Do("wait 4.1");
        Assert.Equal(true, anim.parameters["LandingTrigger"]);
        Do("click MenuModelTouch", "click MenuModelTouch");
        Assert.Equal(true, anim.parameters["IdleTrigger"]);
    }
}
