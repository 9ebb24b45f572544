/*
 * Builds the debug scene: a canvas, a DebugMenu component, panels of numbered selection buttons, a
 * time and stamina panel, a flag panel, and the buttons that switch panels or act. Those switch
 * and action buttons are bound to the DebugMenu component by method name, and each panel and text
 * is stored in one of its fields.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Buttons are named prefix plus a two-digit index from 1 to count, so "Area" with 10 gives
        /// Area01 to Area10; they get no target or method here.
        /// </summary>
        static GameObject Panel(string name, GameObject parent, string buttonPrefix, int count)
        {
            var panel = Ui.Node(name, parent);
            for (int i = 1; i <= count; i++) Ui.Button(buttonPrefix + i.ToString("00"), panel);
            return panel;
        }

        static void DebugMenu()
        {
            var canvas = Ui.Node("Canvas");
            // global:: reaches the DebugMenu type, because inside Scenes the bare name DebugMenu
            // means this method.
            var menu = new GameObject("DebugMenu").AddComponent<global::DebugMenu>();
            // The panel counts match GameData's 10 areas, 20 characters, 24 costumes and 12 suits.
            menu.AreaSettingMenu = Panel("AreaSettingMenu", canvas, "Area", 10);
            menu.StageSettingMenu = Panel("StageSettingMenu", canvas, "Stage", 6);
            menu.CharacterSettingMenu = Panel("CharacterSettingMenu", canvas, "Chara", 20);
            menu.CostumeSettingMenu = Panel("CostumeSettingMenu", canvas, "Costume", 24);
            menu.CostumeSuitSettingMenu = Panel("CostumeSuitSettingMenu", canvas, "Suit", 12);
            menu.AllCharacterButton = Ui.Button("AllCharacterButton", canvas, menu, "OnCllickChangeAllCharacterSetting");
            menu.AllCostumeButton = Ui.Button("AllCostumeButton", canvas, menu, "OnCllickChangeAllCostumeSetting");

            // The node is stored in the menu's field and kept in a local for the texts and buttons
            // below.
            var time = menu.TimeDaysSettingMenu = Ui.Node("TimeDaysSettingMenu", canvas);
            menu.StaminaLastRecoveryTime = Ui.Text("StaminaLastRecoveryTime", time);
            menu.StaminaNowTime = Ui.Text("StaminaNowTime", time);
            menu.GameStartTime = Ui.Text("GameStartTime", time);
            menu.StaminaText = Ui.Text("StaminaText", time);
            menu.StarText = Ui.Text("StarText", time);
            menu.DailyBonusDay = Ui.Text("DailyBonusDay", time);
            menu.DailyBonusContinue = Ui.Text("DailyBonusContinue", time);
            Ui.Button("AddStaminaButton", time, menu, "OnClickAddStamina");
            Ui.Button("StaminaMaxButton", time, menu, "OnClickSetStaminaMax");
            Ui.Button("AddStarButton", time, menu, "OnClickAddStar");
            Ui.Button("DayForwardButton", time, menu, "OnClickIncreaseDay");
            Ui.Button("DayBackButton", time, menu, "OnClickDecreaseDay");

            var flags = menu.FlagsSettingMenu = Ui.Node("FlagsSettingMenu", canvas);
            // Builds Flag00 to Flag21, and each passes its own index, 0 to 21, to
            // OnClickChangeFlag.
            for (int i = 0; i < 22; i++) Ui.Button("Flag" + i.ToString("00"), flags, menu, "OnClickChangeFlag", i);

            Ui.Button("AreaStageButton", canvas, menu, "OnClickDebugAreaStage");
            Ui.Button("CharaCostumeButton", canvas, menu, "OnClickDebugCharacterCostume");
            Ui.Button("StaminaButton", canvas, menu, "OnClickDebugStamina");
            Ui.Button("FlagsButton", canvas, menu, "OnClickDebugFlags");
            Ui.Button("DataResetButton", canvas, menu, "OnClickDataInitialize");
            Ui.Button("CloseButton", canvas, menu, "OnClickDebugMenuClose");
            menu.DateTimeText = Ui.Text("DateTimeText", canvas);
        }
    }
}
