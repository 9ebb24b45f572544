/*
 * Builds the title and opening scenes: title buttons call TitleScene methods through persistent
 * listeners, and the opening hands four page images and their captions to EventPageScroll.
 */
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void Title()
        {
            var canvas = Ui.Node("Canvas");
            var title = new GameObject("TitleScene").AddComponent<TitleScene>();
            title.CanvasRoot = (RectTransform)canvas.transform;
            Ui.Button("StartButton", canvas, title, "OnClickGameStart");
            Ui.Button("CreditsButton", canvas, title, "OnClickGotoCredits");
            Ui.Button("InformationButton", canvas, title, "OnClickGotoInformation");
            title.DebugMenuButton = Ui.Button("DebugMenuButton", canvas, title, "OnClickDebugMenuOpen");
            title.DebugMenuOffButton = Ui.Button("DebugMenuOffButton", canvas, title, "OnClickDebugMenuOff");
            title.VerText = Ui.Text("VerText", canvas);
        }

        static void Opening()
        {
            var canvas = Ui.Node("Canvas");
            var pages = Ui.Add<EventPageScroll>("Pages", canvas);
            // Pages are children of EventPageScroll's object, named Page1 to Page4, with sprites
            // OpeningPage1 to OpeningPage4.
            for (int i = 1; i <= 4; i++) Ui.Image("Page" + i, pages.gameObject, Ui.Sprite("OpeningPage" + i));
            var subtitling = Ui.Text("Subtitling", canvas);
            subtitling.gameObject.AddComponent<Animator>();
            Ui.Set(pages, "Subtitling", subtitling);
            // Ui.Set writes these by field name, private ones included; there are four captions
            // for the four pages.
            Ui.Set(pages, "EventTextStr", new[] { "Story page 1", "Story page 2", "Story page 3", "Story page 4" });
            // Menu is one of the scene names Register gives a builder.
            pages.nextScene = "Menu";
            Ui.Button("TapArea", canvas, pages, "OnClick");
        }
    }
}
