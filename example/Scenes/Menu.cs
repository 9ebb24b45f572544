/*
 * Builds the main menu scene around one MenuControl: the canvas, header, footer, content screens
 * (area and stage select, character lists and introduction, shop, and options with their
 * sub-screens), popups, two character models and the templates passed to Engine.Prefab. Each
 * builder stores what it makes in MenuControl fields and binds buttons to MenuControl or helper
 * methods by name. A renamed field or method there must therefore change here as well.
 * DailyBonusControl shares the menu's canvas root.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void Menu()
        {
            var canvas = Ui.Node("Canvas");
            var menu = new GameObject("MenuControl").AddComponent<MenuControl>();
            // The canvas RectTransform; DailyBonusControl is given the same one below.
            menu.CanvasRoot = (RectTransform)canvas.transform;
            menu.ScrollButtonXPower = 40;
            menu.NoSelectMenuIcon = Ui.Sprite("NoSelectIcon");
            menu.NoSelectMenuButtonIcon = Ui.Sprite("NoSelectButtonIcon");
            menu.SelectMenuIcon = Ui.Sprite("SelectIcon");
            // Icon counts match GameData wherever it has a list: 20 characters, 24 costumes, 12
            // suits and 14 items.
            menu.AreaSelectIcon = Ui.Sprites("AreaIcon", 11);
            menu.CharaSelectIcon = Ui.Sprites("CharaIcon", 20);
            menu.CostumeSelectIcon = Ui.Sprites("CostumeIcon", 24);
            menu.CostumeSuitSelectIcon = Ui.Sprites("SuitIcon", 12);
            menu.ItemSelectIcon = Ui.Sprites("ItemIcon", 14);

            var main = menu.MainMenu = Ui.Node("MainMenu", canvas);
            MenuHeader(menu, main);
            // Contents holds MenuContentRoot, whose children are the content screens, plus the
            // right-hand area and the share button.
            var contents = menu.Contents = Ui.Node("Contents", main);
            var root = Ui.Node("MenuContentRoot", contents);
            menu.MenuContentRoot = (RectTransform)root.transform;

            var areaSelect = menu.AreaSelect = Ui.Node("AreaSelect", root);
            var listView = Ui.Node("ListView", root);
            menu.MenuContent = (RectTransform)Ui.Node("MenuContent", listView).transform;
            // The ScrollButtonList sits on AreaSelect but is given MenuContent, which lives under
            // the sibling ListView, as its content.
            areaSelect.AddComponent<ScrollButtonList>().content = menu.MenuContent;
            menu.StageSelect = Ui.Node("StageSelect", root);
            menu.AreaImageIcon = Ui.Node("AreaImageIcon", root);
            menu.StageTotalScore = Ui.Text("StageTotalScore", menu.StageSelect);
            menu.ItemMenu = Ui.Node("ItemMenu", root);

            var characters = menu.CharacterMenu = Ui.Node("CharacterMenu", root);
            Ui.Button("CharacterSelectButton", characters, menu, "OnClickGotoCharacterSelectMenu");
            Ui.Button("CostumeSelectButton", characters, menu, "OnClickGotoCostumeSelectMenu");
            // The character list and the introduction are children of root, beside CharacterMenu
            // rather than inside it.
            ButtonList(menu, root);
            CharacterIntroduction(menu, root);

            var shop = menu.ShopMenu = Ui.Node("ShopMenu", root, false);
            Ui.Button("CharacterShopButton", shop, menu, "OnClickGotoCharacterShopMenu");
            Ui.Button("ItemShopButton", shop, menu, "OnClickGotoItemShopMenu");
            Ui.Button("CostumeShopButton", shop, menu, "OnClickGotoCostumeShopMenu");
            OptionScreens(menu, root);

            // rightArea is under Contents, not MenuContentRoot, and holds the costume take-off
            // button, which starts hidden.
            var right = menu.rightArea = Ui.Node("rightArea", contents, false);
            menu.CostumeCastOffButton = Ui.Button("CostumeCastOffButton", right, menu, "OnClickTakeOffCostume");
            menu.CostumeCastOffButton.gameObject.SetActive(false);
            // ShareButton hangs under Contents beside MenuContentRoot, and the menu keeps its
            // GameObject rather than the Button.
            menu.ShareButton = Ui.Button("ShareButton", contents, menu, "OnClickShare").gameObject;

            var footer = Ui.Node("Footer", main);
            // The five footer buttons are both stored on the menu and bound to its methods.
            menu.AreaButton = Ui.Button("AreaButton", footer, menu, "OnClickGoAreaSelect");
            menu.CharaButton = Ui.Button("CharaButton", footer, menu, "OnClickGotoCharacterMenu");
            menu.ItemButton = Ui.Button("ItemButton", footer, menu, "OnClickGotoItemMenu");
            menu.OptionButton = Ui.Button("OptionButton", footer, menu, "OnClickGotoOptionMenu");
            menu.ShopButton = Ui.Button("ShopButton", footer, menu, "OnClickGotoShopMenu");
            // Both back arrows call the same previous-page method; MenuControl keeps them as
            // separate fields.
            menu.BackArrow = Ui.Button("PrevArrow", main, menu, "OnClickButtonListPagePrevious").gameObject;
            menu.BackArrow2 = Ui.Button("PrevArrow2", main, menu, "OnClickButtonListPagePrevious").gameObject;
            menu.NextArrow = Ui.Button("NextArrow", main, menu, "OnClickButtonListPageNext").gameObject;

            Popups(menu, canvas);
            Models(menu);
            MenuPrefabs(menu);

            var bonus = new GameObject("DailyBonusControl").AddComponent<DailyBonusControl>();
            bonus.CanvasRoot = menu.CanvasRoot;
            // Daily bonus window template: its OK button calls CloseWindow's OnClickCloseWindow
            // and carries a TimeIntervalButton that names the button itself as StopButton.
            bonus.DailyBonus = Engine.Prefab(() =>
            {
                var window = Ui.Node("DailyBonusWindow");
                var close = window.AddComponent<CloseWindow>();
                Ui.Text("DailyBonus_Text", window);
                var ok = Ui.Button("DailyBonusCloseButton", window, close, "OnClickCloseWindow");
                ok.gameObject.AddComponent<TimeIntervalButton>().StopButton = ok;
                return (RectTransform)window.transform;
            });
        }

        static void MenuHeader(MenuControl menu, GameObject main)
        {
            var header = menu.Header = Ui.Node("Header", main);
            // The title has two forms: Normal, whose Text the menu keeps as MenuTitleText, and a
            // button with a Text of its own that no field keeps.
            var title = Ui.Add<MainTitle>("MenuTitle", header);
            title.NormalObj = Ui.Node("Normal", title);
            menu.MenuTitleText = Ui.Text("Text", title.NormalObj);
            title.ButtonObj = Ui.Button("MenuTitleButton", title.gameObject).gameObject;
            Ui.Text("Text", title.ButtonObj);
            menu.MenuTitle = title;
            menu.HoshiTakeNumberText = Ui.Text("StarCount", header);
            menu.StaminaNowText = Ui.Text("StaminaNow", header);
            menu.StaminaMaxText = Ui.Text("StaminaMax", header);
            Ui.Button("BackButton", header, menu, "OnClickReturnPrevious");
        }

        /// <summary>Eight list buttons for characters and costumes, with their page text.</summary>
        static void ButtonList(MenuControl menu, GameObject root)
        {
            var list = menu.ButtonListMenu = Ui.Node("ButtonListMenu", root);
            // Eight slots, each Slot{i}/wrap/ListButton{i} holding a character image, a favourite
            // star and a name; each button passes its slot index, 0 to 7, to
            // OnClickButtonListButton.
            for (int i = 0; i < 8; i++)
            {
                var wrap = Ui.Image("wrap", Ui.Node("Slot" + i, list));
                var button = Ui.Button("ListButton" + i, wrap.gameObject, menu, "OnClickButtonListButton", i);
                Ui.Image("CharaImg", button.gameObject);
                Ui.Image("MyFavaridStar", button.gameObject, Ui.Sprite("FavouriteStar"));
                Ui.Text("CharaName", button.gameObject);
            }
            menu.MenuPageText = Ui.Text("MenuPageText", list);
        }

        static void CharacterIntroduction(MenuControl menu, GameObject root)
        {
            // The introduction holds the three texts stored on the menu and a button row that
            // calls OnClickBringHoshikui and OnClickFavouriteHoshikui.
            var intro = menu.CharaIntroMenu = Ui.Node("CharaIntroMenu", root, false);
            Ui.Image("BackGround", intro);
            Ui.Image("Chara", intro);
            Ui.Image("Dummy_Chara", intro);
            menu.CharInfoPageText = Ui.Text("CharInfoPageText", intro);
            menu.CharInfoNameText = Ui.Text("CharInfoNameText", intro);
            menu.CharInfoDescText = Ui.Text("CharInfoDescText", intro);
            var buttons = menu.CharaIntroMenuButton = Ui.Node("CharaIntroMenuButton", intro);
            Ui.Button("BringButton", buttons, menu, "OnClickBringHoshikui");
            Ui.Button("FavouriteButton", buttons, menu, "OnClickFavouriteHoshikui");
        }

        static void OptionScreens(MenuControl menu, GameObject root)
        {
            var options = menu.OptionMenu = Ui.Node("OptionMenu", root);
            // Order matters: indices 7, 9 and 10 below pick out the Present, SupportMail and
            // WebSite buttons, so adding or moving a button shifts them.
            var buttons = new[]
            {
                Ui.Button("ProfileButton", options, menu, "OnClickGotoPlayerProfileMenu"),
                Ui.Button("NewsButton", options, menu, "OnClickGotoNewsInformation"),
                Ui.Button("HowToPlayButton", options, menu, "OnClickGotoInstructionPlaying"),
                Ui.Button("SoundButton", options, menu, "OnClickGotoSoundSettingsMenu"),
                Ui.Button("CreditsButton", options, menu, "OnClickGotoCreditsViewer"),
                Ui.Button("TradeLawButton", options, menu, "OnCLickGotoTradeLaw"),
                Ui.Button("NoticeButton", options, menu, "GoNoticeSettings"),
                Ui.Button("PresentButton", options, menu, "OnClickGotoPresentMenu"),
                Ui.Button("OpeningButton", options, menu, "OnClickGotoOPViewer"),
                Ui.Button("SupportMailButton", options),
                Ui.Button("WebSiteButton", options),
            };
            // The present button starts hidden, and the menu keeps its RectTransform.
            menu.PresentMenuButton = (RectTransform)buttons[7].transform;
            buttons[7].gameObject.SetActive(false);
            // SupportMail and WebSite get no target when made. Each is then given its own
            // component and a persistent listener; the web one passes a fixed address string as
            // its argument.
            var mail = buttons[9].gameObject.AddComponent<SendMail>();
            buttons[9].onClick.AddPersistentListener(mail, "sendMail");
            var web = buttons[10].gameObject.AddComponent<JumpURL>();
            buttons[10].onClick.AddPersistentListener(web, "OnClickJumpURL", "http://www.studio.example/smartphone/");
            var top = options.AddComponent<OtherTopWnd>();
            // OtherTopWnd gets all eleven buttons and three background sprites, and every button
            // gets an Image added after it is made.
            top.ChengeObj = buttons.Select(b => b.gameObject).ToArray();
            foreach (var b in buttons) b.gameObject.AddComponent<Image>();
            top.WndImg = Ui.Sprites("OptionButtonBack", 3);

            var profile = menu.ProfileMenu = Ui.Node("ProfileMenu", root, false);
            menu.ProfHoshikuiNameText = Ui.Text("ProfHoshikuiName", profile);
            menu.ProfCostumeNameText = Ui.Text("ProfCostumeName", profile);
            menu.ProfReleaseAreaText = Ui.Text("ProfReleaseArea", profile);
            menu.ProfNormalClearText = Ui.Text("ProfNormalClear", profile);
            menu.ProfPerfectClearText = Ui.Text("ProfPerfectClear", profile);
            menu.ProfHoshikuNumberText = Ui.Text("ProfHoshikuiNumber", profile);
            menu.ProfCostumeNumberText = Ui.Text("ProfCostumeNumber", profile);
            menu.ProfPlayingCountText = Ui.Text("ProfPlayingCount", profile);
            // The close-up screen is a sibling of the profile; GoProfileCloseUp opens it and
            // ReturnProfileCloseUp leaves it.
            Ui.Button("CloseUpButton", profile, menu, "GoProfileCloseUp");
            var closeUp = menu.ProfileCloseUpMenu = Ui.Node("ProfileCloseUpMenu", root, false);
            Ui.Image("CloseUpImage", closeUp, Ui.Sprite("ProfileCloseUp"));
            Ui.Button("CloseUpReturnButton", closeUp, menu, "ReturnProfileCloseUp");

            var playing = menu.PlayingMenu = Ui.Node("PlayingMenu", root, false);
            var index = Ui.Node("ManualIndex", playing);
            // The index buttons pass the page numbers 1, 6, 8 and 13 to
            // OnClickGotoPageInstructionPlaying.
            foreach (var page in new[] { 1, 6, 8, 13 }) Ui.Button("ManualFrom" + page, index, menu, "OnClickGotoPageInstructionPlaying", page);
            // Fifteen entries: the index at 0, then ManualPage1 to ManualPage14 at 1 to 14, so
            // page n sits at array index n.
            menu.PlayingManual = new[] { index }.Concat(Enumerable.Range(1, 14).Select(i => Ui.Image("ManualPage" + i, playing, Ui.Sprite("Manual" + i)).gameObject)).ToArray();
            menu.PlayingMenuPage = Ui.Node("PlayingMenuPage", playing);
            menu.PlayingMenuPageText = Ui.Text("PlayingMenuPageText", menu.PlayingMenuPage);

            var sound = menu.SoundSettingMenu = Ui.Node("SoundSettingMenu", root, false);
            menu.VolumeBGMSetting = Ui.Add<Slider>("BGMSlider", sound);
            // Each slider's change event calls its volume method on the menu by name.
            menu.VolumeBGMSetting.onValueChanged.AddPersistentListener(menu, "OnChangeSliderBGMVolume");
            menu.VolumeSESetting = Ui.Add<Slider>("SESlider", sound);
            menu.VolumeSESetting.onValueChanged.AddPersistentListener(menu, "OnChangeSliderSEVolume");
        }

        static void Popups(MenuControl menu, GameObject canvas)
        {
            // One PurchaseControl serves both the buy button and the costume popup's money button.
            var store = new GameObject("PurchaseControl").AddComponent<PurchaseControl>();
            var popup = menu.PopupWindowMenu = Ui.Node("PopupWindowMenu", canvas, false);
            menu.PopupWinMessage = Ui.Text("PopupWinMessage", popup);
            // The OK and Cancel buttons get no target or method here, and neither does the
            // purchase window's cancel button.
            menu.PopupWinButtonOK = Ui.Button("PopupOkButton", popup);
            menu.PopupWinButtonCANCEL = Ui.Button("PopupCancelButton", popup);

            var purchase = menu.PurchaseWindowMenu = Ui.Node("PurchaseWindowMenu", canvas, false);
            menu.PerchaseWinMessage = Ui.Text("PerchaseWinMessage", purchase);
            // The buy button's only target is the store's OnClickBuy; the window's message and
            // cancel button are kept on the menu.
            Ui.Button("PurchaseBuyButton", purchase, store, "OnClickBuy");
            menu.PerchaseWinButtonCANCEL = Ui.Button("PurchaseCancelButton", purchase);

            var costume = menu.PurchaseCostumeWindowMenu = Ui.Node("PurchaseCostumeWindowMenu", canvas, false);
            // ShopCosPopup keeps the three star texts and the Animator on the Yes button. The
            // product image and text are not stored in any field here.
            var cos = costume.AddComponent<ShopCosPopup>();
            Ui.Image("ShopCosPopupProductImg", costume);
            Ui.Text("ShopCosPopupProductText", costume);
            cos.HaveStar = Ui.Text("ShopCosPopupHaveStarValue", costume);
            cos.PayStar = Ui.Text("ShopCosPopupNecessaryStarValue", costume);
            cos.SubtotalStar = Ui.Text("ShopCosPopupRemainingStarValue", costume);
            var yes = Ui.Button("ShopCosPopupYesButton", costume);
            cos.ButtonAnim = yes.gameObject.AddComponent<Animator>();
            Ui.Button("ShopCosPopupNoButton", costume);
            // The money button closes the popup as its No button does, then asks the store.
            var money = Ui.Button("ShopCosPopupMoneyButton", costume, menu, "ConfirmCostumeBuying2", -1);
            money.onClick.AddPersistentListener(store, "OnClickBuy");
            Ui.Text("ShopCosPopupMoney", money.gameObject);
            // The suit footer is stored on the menu and holds a single footer image.
            menu.shopCostumeSuitFooter = Ui.Node("ShopCosPopupSuitFooter", costume);
            Ui.Image("ShopCosPopupFooterImg", menu.shopCostumeSuitFooter, Ui.Sprite("SuitFooter"));
        }

        /// <summary>The character on the menu (touch it to change its motion) and the one that tries costumes on.</summary>
        static void Models(MenuControl menu)
        {
            // MenuModel carries the touch handler, whose anim is the Animator that Art.Model
            // returns. The MenuModelTouch button under the model calls OnButton.
            var model = menu.MenuModel = new GameObject("MenuModel");
            model.AddComponent<CharacterOnMenu>();
            var touch = model.AddComponent<MainMenuCharaTouch>();
            touch.anim = Art.Model(model);
            Ui.Button("MenuModelTouch", model, touch, "OnButton");
            // The costume-trying model gets the same parts, but its Animator is not stored here.
            var select = menu.SelectCostumeModel = new GameObject("SelectCostumeModel");
            select.AddComponent<CharacterOnMenu>();
            Art.Model(select);
        }

        static void MenuPrefabs(MenuControl menu)
        {
            // Both list node templates share one layout and differ only in the root's name.
            menu.ScollItemNode = Engine.Prefab(() => ListNode("ListItem"));
            menu.ScollItemNoAreaNode = Engine.Prefab(() => ListNode("NoAreaItem"));
            // Six stage layout templates for areas 1 to 6. Each lambda keeps its own area, because
            // Select passes area as a fresh parameter each time.
            menu.StageSelectArea = Enumerable.Range(1, 6).Select(area => Engine.Prefab(() => StageLayout(area))).ToArray();
            menu.CreditMenu = Engine.Prefab(() => Page("Credits", "Staff: placeholder names"));
            menu.NewsMenu = Engine.Prefab(() => Page("News", "No news today"));
            menu.TradeLawMenu = Engine.Prefab(() =>
            {
                var page = Page("TradeLaw", "Seller: placeholder");
                var law = page.gameObject.AddComponent<TradeLaw>();
                // The quit button calls OnClickQuit on the TradeLaw component added to the page
                // itself.
                Ui.Button("TradeLawQuitButton", page.gameObject, law, "OnClickQuit");
                return page;
            });
            menu.PushNoticeMenu = Engine.Prefab(() =>
            {
                var page = Page("PushNotice", "Notices");
                Ui.Button("NoticeSaveButton", page.gameObject);
                // Three notice sliders and a save button, none of them bound here.
                for (int i = 0; i < 3; i++) Ui.Add<Slider>("NoticeSlider" + i, page);
                return page;
            });
            menu.ClearPresentMenu = Engine.Prefab(() =>
            {
                var page = Page("ClearPresent", "Presents");
                // Two present pages, each with a button whose JumpURL opens a fixed address built
                // from the pair's second string.
                foreach (var (name, url) in new[] { ("PresentPage01", "clear-present"), ("PresentPage02", "perfect-present") })
                {
                    var p = Ui.Node(name, page);
                    var b = Ui.Button(name + "Button", p);
                    b.onClick.AddPersistentListener(b.gameObject.AddComponent<JumpURL>(), "OnClickJumpURL", "http://www.studio.example/present/" + url + ".html");
                }
                return page;
            });
            // CommonWindow already returns the template, so it is assigned without another Prefab
            // call.
            menu.CommonWindow = CommonWindow();
            // The stamina and not-implemented windows each hold a fixed message text and buttons
            // with no target or method.
            menu.StaminaOutWindow = Engine.Prefab(() =>
            {
                var window = Ui.Node("StaminaOutWindow");
                Ui.Text("StaminaOutText", window, "Out of stamina");
                Ui.Button("ToItemListButton", window);
                Ui.Button("ToItemShopButton", window);
                return (RectTransform)window.transform;
            });
            menu.NoImplementedWindow = Engine.Prefab(() =>
            {
                var window = Ui.Node("NoImplementedWindow");
                Ui.Text("NoImplementedText", window, "Coming soon");
                Ui.Button("NoImplementedCloseButton", window);
                return (RectTransform)window.transform;
            });
            // Only TutorialStageSelection1 passes 1 as func; the others pass 0.
            menu.TutorialAreaSelection = Tutorial("TutorialAreaSelection", 0);
            menu.TutorialFirstItem = Tutorial("TutorialFirstItem", 0);
            menu.TutorialFirstShop = Tutorial("TutorialFirstShop", 0);
            menu.TutorialStageSelection1 = Tutorial("TutorialStageSelection1", 1);
            menu.TutorialStageSelection2 = Tutorial("TutorialStageSelection2", 0);
            menu.TutorialFirstGetHoshikui = Tutorial("TutorialFirstGetHoshikui", 0);
            menu.TutorialFirstGetCostume = Tutorial("TutorialFirstGetCostume", 0);
        }

        /// <summary>The message window the scripts fill in by its text's name and answer by its button.</summary>
        static RectTransform CommonWindow() => Engine.Prefab(() =>
        {
            var window = Ui.Node("CommonWindow");
            Ui.Text("CommonMesText", window);
            Ui.Button("CommonOkButton", window);
            return (RectTransform)window.transform;
        });

        static RectTransform Page(string name, string text)
        {
            // The root is named name plus "Page", so "Credits" gives CreditsPage holding the text
            // CreditsText.
            var page = Ui.Node(name + "Page");
            Ui.Text(name + "Text", page, text);
            return (RectTransform)page.transform;
        }

        /// <summary>A tutorial window whose close button sets the progress flag that func names.</summary>
        static RectTransform Tutorial(string name, int func) => Engine.Prefab(() =>
        {
            var window = Ui.Node(name);
            var close = window.AddComponent<CloseWindow>();
            close.func = func;
            Ui.Text("TutorialText", window, name);
            Ui.Button("TutorialCloseButton", window, close, "OnClickCloseWindow");
            return (RectTransform)window.transform;
        });

        /// <summary>One node of the menu's lists; the menu shows the part it needs (area, item, shop).</summary>
        static RectTransform ListNode(string name)
        {
            // The root has the ScrollPanel tag, a Button and an Animator. Under wrap it holds one
            // group each for areas, items, shop items and shop costumes.
            var node = Ui.Node(name, tag: "ScrollPanel");
            node.AddComponent<Button>();
            node.AddComponent<Animator>();
            var wrap = Ui.Node("wrap", node);
            var area = Ui.Node("Area", wrap);
            Ui.Image("AreaImage", area);
            Ui.Text("AreaName", area);
            Ui.Text("AreaNum", area);
            Ui.Image("frame", wrap, Ui.Sprite("AreaFrame"));
            // The all-clear mark starts hidden.
            Ui.Image("AreaAllClearMark", wrap, Ui.Sprite("AllClearMark")).gameObject.SetActive(false);
            Ui.Node("Event", wrap);
            var item = Ui.Node("Item", wrap);
            Ui.Image("ItemImage", item);
            Ui.Text("ItemName", item);
            Ui.Text("Commentary", item);
            var shop = Ui.Node("Shop", wrap);
            Ui.Image("ShopItemImage", shop);
            Ui.Text("ShopItemName", shop);
            Ui.Text("ShopItemCommentary", shop);
            Ui.Text("Money", shop);
            var costume = Ui.Node("Shop_Costume", wrap);
            Ui.Image("Shop_Costume_Image", costume);
            Ui.Text("Shop_Costume_Name", costume);
            Ui.Text("Shop_Costume_Star", costume);
            Ui.Text("Shop_Costume_Money", costume);
            return (RectTransform)node.transform;
        }

        /// <summary>An area's six stage buttons with their stars, and the line that joins them.</summary>
        static RectTransform StageLayout(int area)
        {
            // Tagged StageStars; the six buttons are StageButton1 to StageButton6.
            var layout = Ui.Node("StageSelectArea" + area, tag: "StageStars");
            var stages = new RectTransform[6];
            var animators = new Animator[6];
            // Ten Number sprites, made once per layout and shared by all six PerfectNumber images.
            var numbers = Ui.Sprites("Number", 10);
            for (int i = 0; i < 6; i++)
            {
                var stage = Ui.Button("StageButton" + (i + 1), layout);
                stages[i] = (RectTransform)stage.transform;
                // Each stage button's Animator also goes into animators, which CallAnimators is
                // given below.
                animators[i] = stage.gameObject.AddComponent<Animator>();
                Ui.Text("StageStarGetStarNum", stage.gameObject);
                var mark = Ui.Add<StageStarNumber>("StageNumber", stage);
                // NormalNumber is a Text, and PerfectNumber is a NumToImage with an Image on the
                // same object.
                mark.NormalNumber = Ui.Text("NormalNumber", mark.gameObject);
                mark.PerfectNumber = Ui.Add<NumToImage>("PerfectNumber", mark);
                mark.PerfectNumber.gameObject.AddComponent<Image>();
                mark.PerfectNumber.NumberImages = numbers;
                // Numbers run 1 to 6, one more than the loop index.
                mark.Number = i + 1;
            }
            var line = Ui.Add<StageStarLine>("StarLine", layout);
            line.targetStars = stages;
            // Five line images against six target stars, each using the StarLine sprite.
            line.LineImages = Enumerable.Range(1, 5).Select(i => (RectTransform)Ui.Image("Line" + i, line.gameObject, Ui.Sprite("StarLine")).transform).ToArray();
            line.LineColor = Color.white;
            var change = line.gameObject.AddComponent<StageStarLineColorChenge>();
            // The colour changer targets only this line with yellow; the line's own colour is
            // white.
            change.chengeObj = new[] { line };
            change.chengeColor = Color.yellow;
            var calls = layout.AddComponent<CallAnimators>();
            calls.animators = animators;
            // A single call entry named AreaAllClear over the six stage animators.
            calls.callData = new[] { new CallAnimators.CallData { CallName = "AreaAllClear" } };
            var effect = Ui.Add<UIParticlePlay>("ClearEffect", layout);
            // The effect's ParticleSystem sits on its own ClearEffect node.
            effect.par = effect.gameObject.AddComponent<ParticleSystem>();
            return (RectTransform)layout.transform;
        }
    }
}
