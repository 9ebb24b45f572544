/*
 * Builds the Result scene. One GameResult script receives its sounds, sprite sets, header texts
 * and windows, and each button is wired by a persistent listener to a named GameResult method. The
 * ResultAnimation gauge on the result window gets its parts through Ui.Set, which reaches private
 * fields by name. Each reward window comes from RewardWindow with its Next button already in
 * place. The wallpaper present window is built as a prefab outside the scene, to be copied by
 * Instantiate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A reward window: what it names, and its button to the next reward.</summary>
        static GameObject RewardWindow(string name, GameObject canvas, GameResult result)
        {
            var window = Ui.Node(name, canvas);
            // Every reward window's Next button calls the same OnClickGotoAreaSelect as the result
            // window's BackToStagesButton, so all of them call one method on one GameResult.
            Ui.Button(name + "Next", window, result, "OnClickGotoAreaSelect");
            return window;
        }

        static void Result()
        {
            var canvas = Ui.Node("ResultCanvas");
            var result = new GameObject("GameResult").AddComponent<GameResult>();
            result.gameObject.AddComponent<AudioSource>();
            result.gameObject.AddComponent<AudioSource>();
            result.Ok1SE = new AudioClip("ok1");
            result.getJingle = new AudioClip("getJingle");
            // Ui.Node creates its objects with a RectTransform, which is why this cast holds.
            result.CanvasRoot = (RectTransform)canvas.transform;
            result.CommonWindow = CommonWindow();
            // Ui.Sprites names each sprite by prefix and a two-digit index, so this gives
            // CharaIcon00 to CharaIcon19.
            result.CharaSelectIcon = Ui.Sprites("CharaIcon", 20);
            result.CostumeSelectIcon = Ui.Sprites("CostumeIcon", 24);
            result.CostumeSuitSelectIcon = Ui.Sprites("SuitIcon", 12);
            result.CharaShopArriveSec = Ui.Sprite("CharaShopArrive");
            result.Clear6Image2 = Ui.Sprite("PerfectWallPaper");

            var header = result.Header = Ui.Node("Header", canvas);
            result.ResultTitleText = Ui.Text("ResultTitle", header);
            result.HoshiTakeNumberText = Ui.Text("HoshiTakeNumber", header);
            result.StaminaNowText = Ui.Text("StaminaNow", header);
            result.StaminaMaxText = Ui.Text("StaminaMax", header);
            result.Hoshikui = Ui.Image("Hoshikui", canvas, Ui.Sprite("ResultCharacter")).gameObject;

            var window = result.ResultWindow = Ui.Node("ResultWindow", canvas);
            var gauge = result.resultAnimation = window.AddComponent<ResultAnimation>();
            // Ui.Set finds fields by exact name, so each string must match a ResultAnimation
            // field; a wrong name makes GetField return null and the call throw.
            Ui.Set(gauge, "scoreSlider", Ui.Add<Slider>("ScoreSlider", window));
            Ui.Set(gauge, "AchieveAnime", Ui.Add<Animator>("Achieve", window));
            Ui.Set(gauge, "ScoreText", Ui.Text("ScoreText", window));
            Ui.Set(gauge, "TargetScoreText", Ui.Text("TargetScoreText", window));
            Ui.Set(gauge, "HighScoreText", Ui.Text("HighScoreText", window));
            Ui.Set(gauge, "gaugeUpSound", window.AddComponent<AudioSource>());
            Ui.Button("RetryButton", window, result, "OnClickRetry");
            Ui.Button("BackToStagesButton", window, result, "OnClickGotoAreaSelect");
            Ui.Button("ShareButton", window, result, "OnClickShare");
            // The address goes in as the string argument of the persistent listener, so
            // OnClickJumpURL receives it on click.
            Ui.Button("WebSiteButton", window, result, "OnClickJumpURL", "http://www.studio.example/smartphone/");
            result.Footer = Ui.Image("Footer", canvas, Ui.Sprite("ResultFooter")).gameObject;

            var chara = result.HoshikuiGetWindow = RewardWindow("HoshikuiGetWindow", canvas, result);
            Ui.Image("ResultCharacterGetSec", chara, Ui.Sprite("CharaGet"));
            result.HoshikuiIcon = Ui.Image("HoshikuiIcon", chara);
            result.HoshikuiNameText = Ui.Text("HoshikuiName", chara);
            result.HoshikuiDescText = Ui.Text("HoshikuiDesc", chara);
            result.HoshikuiArrivalReasonText = Ui.Text("HoshikuiArrivalReason", chara);
            Ui.Button("BringButton", chara, result, "OnClickBringHoshikui");

            var costume = result.CostumeGetWindow = RewardWindow("CostumeGetWindow", canvas, result);
            // Both costume windows name their icon and text CostumeIcon and CostumeName; only the
            // parent path, as Engine.NameMatches compares it, tells them apart.
            result.CostumeIcon1 = Ui.Image("CostumeIcon", costume);
            result.CostumeNameText1 = Ui.Text("CostumeName", costume);
            Ui.Button("WearButton", costume, result, "OnClickChangeCostume");
            Ui.Button("TakeBackButton", costume, result, "OnClickRetakeCostume");

            var shop = result.CostumeCanPurchaseWindow = RewardWindow("CostumeCanPurchaseWindow", canvas, result);
            result.CostumeIcon2 = Ui.Image("CostumeIcon", shop);
            result.CostumeNameText2 = Ui.Text("CostumeName", shop);
            // ItemGetWindow and HoshiGetWindow are assigned inside the arguments, so each holds
            // just its Next button and one text.
            result.ItemNameText1 = Ui.Text("ItemName", result.ItemGetWindow = RewardWindow("ItemGetWindow", canvas, result));
            result.HoshiBonusText = Ui.Text("HoshiBonus", result.HoshiGetWindow = RewardWindow("HoshiGetWindow", canvas, result));

            // Engine.Prefab keeps this window in no scene, so it is never found or updated until
            // Instantiate copies it; its two buttons get no listener because Ui.Button is given no
            // target.
            result.Clear6PresentWindow = Engine.Prefab(() =>
            {
                var present = Ui.Node("Clear6PresentWindow");
                Ui.Text("WallPaperPresentText", present, "Thank you for clearing every area! Get the wallpaper on its page");
                Ui.Image("WallPaperPresentImg", present, Ui.Sprite("ClearWallPaper"));
                Ui.Button("PresentPageButton", present);
                Ui.Button("PresentNextButton", present);
                return present;
            });
        }
    }
}
