/*
 * Provides an in-game debug screen that edits the shared static game state in GlobalObject
 * directly: unlocked areas, owned characters, costumes and outfits, stamina, the star total, a
 * clock offset and numbered flags. Start connects each button in the area, stage, character,
 * costume and outfit panels to a click handler. The handler receives the button's position among
 * the panel's active child buttons, changes the matching GlobalObject array entry, and recolours
 * the panel from that array. Four tab handlers set DebugMode, and ChangeMenuVisuble shows only the
 * panels for that mode. Update keeps the clock labels current every frame, and closing loads the
 * Title scene.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

using System;



public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// The GameObject, Button and Text fields are used without null checks, so each must be
    /// assigned in the scene before Start runs.
    /// </summary>
    public GameObject AreaSettingMenu;
    public GameObject StageSettingMenu;
    public GameObject CharacterSettingMenu;
    public GameObject CostumeSettingMenu;
    public GameObject CostumeSuitSettingMenu;
    public GameObject TimeDaysSettingMenu;
    public GameObject FlagsSettingMenu;
    public Button AllCharacterButton;
    public Button AllCostumeButton;
    /// <summary>
    /// UpdateTimeDayMenu writes StaminaLastRecoveryTime and GameStartTime. Update writes
    /// StaminaNowTime, but only while DebugMode is eStamina.
    /// </summary>
    public Text StaminaLastRecoveryTime; // debug
    public Text StaminaNowTime; // debug
    public Text GameStartTime; // debug
    public Text StaminaText;
    public Text StarText;
    public Text DateTimeText;
    /// <summary>
    /// Index of the last area button clicked. UpdateStageMenu reads it to choose whose scores
    /// colour the stage buttons, and InitializeGameData resets it to 0.
    /// </summary>
    int SelectArea;
    int SelectStage;
    int SelectCharacter;
    int SelectCostume;
    public Text DailyBonusDay;
    public Text DailyBonusContinue;

    /// <summary>
    /// One value per tab. ChangeMenuVisuble maps eAreaStage to the area and stage panels, and
    /// eCharacterCostume to the character, costume and outfit panels plus both bulk buttons. It
    /// maps eStamina to the time/day panel and eFlags to the flags panel.
    /// </summary>
    public enum EDebugState
    {
        eAreaStage,
        eCharacterCostume,
        eStamina,
        eFlags,
    }

    /// <summary>
    /// Current tab. Update reads it, and InitializeGameData passes it back to ChangeMenuVisuble so
    /// the same tab stays open after a reset.
    /// </summary>
    EDebugState DebugMode = EDebugState.eAreaStage;

    // Use this for initialization
    void Start()
    {
        DebugMode = EDebugState.eAreaStage;

        {
            // Panels are still in their scene state here; ChangeMenuVisuble hides them only at the
            // end of Start. A panel must therefore be active in the scene for its buttons to be
            // found. A button's index is its position in GetComponentsInChildren order, which
            // walks the hierarchy depth-first, so reordering children in the scene changes which
            // array entry a button edits.
            Button[] buttons = AreaSettingMenu.GetComponentsInChildren<Button>();
            int i = 0;
            foreach (Button button in buttons)
            {
                // The lambda needs a per-iteration copy because i is declared outside the loop.
                // Capturing i directly would hand every button the final count, for example index
                // 5 for a five-button panel.
                int copyI = i;  // ローカルでコピーをとる
                button.onClick.AddListener(() => { OnClickSetAreaSetting(copyI); });
                i++;
            }
            UpdateAreaMenu();
        }


        {
            // Stage buttons only record SelectStage when clicked. Their colours depend on
            // SelectArea, which is 0 here until an area is clicked.
            Button[] buttons = StageSettingMenu.GetComponentsInChildren<Button>();
            int i = 0;
            foreach (Button button in buttons)
            {
                int copyI = i;  // ローカルでコピーをとる
                button.onClick.AddListener(() => { OnClickSetStageSetting(copyI); });
                i++;
            }
            UpdateStageMenu();
        }


        {
            // The character, costume and outfit panels follow the same pattern; their handlers
            // index gGetHoshikui, gGetCostume and gGetCostumeSuit by button position.
            Button[] buttons = CharacterSettingMenu.GetComponentsInChildren<Button>();
            int i = 0;
            foreach (Button button in buttons)
            {
                int copyI = i;  // ローカルでコピーをとる
                button.onClick.AddListener(() => { OnClickSetCharacterSetting(copyI); });
                i++;
            }
            UpdateCharacterMenu();
        }


        {
            Button[] buttons = CostumeSettingMenu.GetComponentsInChildren<Button>();
            int i = 0;
            foreach (Button button in buttons)
            {
                int copyI = i;  // ローカルでコピーをとる
                button.onClick.AddListener(() => { OnClickSetCostumeSetting(copyI); });
                i++;
            }
            UpdateCostumeMenu();
        }


        {
            Button[] buttons = CostumeSuitSettingMenu.GetComponentsInChildren<Button>();
            int i = 0;
            foreach (Button button in buttons)
            {
                int copyI = i;  // ローカルでコピーをとる
                button.onClick.AddListener(() => { OnClickSetCostumeSuitSetting(copyI); });
                i++;
            }
            UpdateCostumeSuitMenu();
        }

        // Nothing is wired for the time/day panel here; this call only fills its labels.
        UpdateTimeDayMenu();

        UpdateFlagsMenu();

        // Runs after all wiring and colouring, because once a panel is hidden
        // GetComponentsInChildren no longer returns its buttons.
        ChangeMenuVisuble(DebugMode);
    }


    /// <summary>
    /// Resets the game data through GlobalObject and clears the selections. It sets stamina to 7 of
    /// 7, resets the recovery time, then redraws every panel under the current tab. Only
    /// OnClickDataInitialize calls it.
    /// </summary>
    void InitializeGameData()
    {
        // ゲームデータ初期化
        GlobalObject.InitializeGameData();

        // With SelectArea back at 0, the stage panel shows area 0's scores after the reset.
        SelectArea = 0;
        SelectStage = 0;
        SelectCharacter = 0;
        SelectCostume = 0;

        // スタミナ一時的に最大値
        GlobalObject.gStamina = GlobalObject.gStaminaMax = 7;
        // The chained assignment above sets both current and maximum stamina to 7, so the label
        // reads "7/7" once UpdateTimeDayMenu runs.
        GlobalObject.ResetStaminaRecoveryTime();

        // Hidden panels return no buttons, so every panel is shown while its colours are redrawn
        // and the current mode hides the others again afterwards.
        AreaSettingMenu.SetActive(true);
        StageSettingMenu.SetActive(true);
        CharacterSettingMenu.SetActive(true);
        CostumeSettingMenu.SetActive(true);
        CostumeSuitSettingMenu.SetActive(true);
        FlagsSettingMenu.SetActive(true);

        UpdateAreaMenu();
        UpdateStageMenu();
        UpdateCharacterMenu();
        UpdateCostumeMenu();
        UpdateCostumeSuitMenu();
        // TimeDaysSettingMenu is not activated above because this call only writes Text labels and
        // finds no buttons.
        UpdateTimeDayMenu();

        UpdateFlagsMenu();
        // Re-applies the current tab, hiding the panels that were activated above only for
        // recolouring.
        ChangeMenuVisuble(DebugMode);
    }

    /// <summary>
    /// Area button i is cyan, with a teal highlight, when gArea[i] is above zero, and dark grey
    /// otherwise. The stage and flag panels reuse this on/off palette.
    /// </summary>
    void UpdateAreaMenu()
    {
        Button[] buttons = AreaSettingMenu.GetComponentsInChildren<Button>();
        int i = 0;
        foreach (Button button in buttons)
        {
            // ColorBlock is a struct, so this is a copy; the edits take effect only when it is
            // assigned back to button.colors.
            ColorBlock cb = button.colors;

            if (GlobalObject.gArea[i] > 0)
            {
                cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                cb.normalColor = Color.cyan;
            }
            else
            {
                cb.highlightedColor = Color.grey;
                cb.normalColor = new Color(0.35f, 0.35f, 0.35f, 1f);
            }
            button.colors = cb;

            i++;
        }
    }


    void UpdateStageMenu()
    {
        Button[] buttons = StageSettingMenu.GetComponentsInChildren<Button>();
        int i = 0;
        foreach (Button button in buttons)
        {
            ColorBlock cb = button.colors;

            // Stage i lights up when the currently selected area has a score above zero for it.
            // Clicking another area switches which area's scores are shown.
            if (GlobalObject.GetScore(SelectArea,i) > 0)
            {
                cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                cb.normalColor = Color.cyan;
            }
            else
            {
                cb.normalColor = new Color(0.35f, 0.35f, 0.35f, 1f);
                cb.highlightedColor = Color.grey;
            }
            button.colors = cb;

            i++;
        }
    }


    void UpdateCharacterMenu()
    {
        Button[] buttons = CharacterSettingMenu.GetComponentsInChildren<Button>();
        int i = 0;
        foreach (Button button in buttons)
        {
            // Buttons past gHoshikuiKindMax are skipped and keep their current colours. i still
            // advances for them, so positions stay aligned with array indices.
            if (i < GlobalObject.gHoshikuiKindMax)
            {
                ColorBlock cb = button.colors;

                // eHoshikuiGetExsist and eHoshikuiFavourite share the same highlight colour and differ
                // only in normal colour.
                if (GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist) // 青色(通常-フレンド)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                    cb.normalColor = Color.cyan;
                }
                else if (GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase) // 緑色(通常)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.35f, 1f);
                    cb.normalColor = Color.green;
                }
                else if (GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist) // 赤色(未実装)
                {
                    cb.highlightedColor = new Color(0.7f, 0.35f, 0.35f, 1f);
                    cb.normalColor = Color.red;
                }
                else if (GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite) // 黄色(通常-お気に入り)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                    cb.normalColor = Color.yellow;
                }
                else
                {
                    cb.normalColor = new Color(0.35f, 0.35f, 0.35f, 1f);
                    cb.highlightedColor = Color.grey;
                }
                button.colors = cb;
            }
            i++;
        }
    }
    /// <summary>
    /// Uses the same palette as UpdateCharacterMenu with three ECostumeGetStasus states: Have is
    /// cyan, Purchase green, NoExsist red, and any other value grey. Only the first gCostumeKindMax
    /// buttons are recoloured.
    /// </summary>
    void UpdateCostumeMenu()
    {
        Button[] buttons = CostumeSettingMenu.GetComponentsInChildren<Button>();
        int i = 0;
        foreach (Button button in buttons)
        {
            if (i < GlobalObject.gCostumeKindMax)
            {
                ColorBlock cb = button.colors;

                if (GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave) // 青色(通常-フレンド)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                    cb.normalColor = Color.cyan;
                }
                else if (GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetPurchase) // 緑色(通常)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.35f, 1f);
                    cb.normalColor = Color.green;
                }
                else if (GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist) // 赤色(未実装)
                {
                    cb.highlightedColor = new Color(0.7f, 0.35f, 0.35f, 1f);
                    cb.normalColor = Color.red;
                }
                else
                {
                    cb.normalColor = new Color(0.35f, 0.35f, 0.35f, 1f);
                    cb.highlightedColor = Color.grey;
                }
                button.colors = cb;
            }
            i++;
        }
    }

    /// <summary>
    /// Applies the costume palette to gGetCostumeSuit, limited to the first gCostumeSuitKindMax
    /// buttons.
    /// </summary>
    void UpdateCostumeSuitMenu()
    {
        Button[] buttons = CostumeSuitSettingMenu.GetComponentsInChildren<Button>();
        int i = 0;
        foreach (Button button in buttons)
        {
            if (i < GlobalObject.gCostumeSuitKindMax)
            {
                ColorBlock cb = button.colors;

                if (GlobalObject.gGetCostumeSuit[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave) // 青色(通常-フレンド)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                    cb.normalColor = Color.cyan;
                }
                else if (GlobalObject.gGetCostumeSuit[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetPurchase) // 緑色(通常)
                {
                    cb.highlightedColor = new Color(0.35f, 0.7f, 0.35f, 1f);
                    cb.normalColor = Color.green;
                }
                else if (GlobalObject.gGetCostumeSuit[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist) // 赤色(未実装)
                {
                    cb.highlightedColor = new Color(0.7f, 0.35f, 0.35f, 1f);
                    cb.normalColor = Color.red;
                }
                else
                {
                    cb.normalColor = new Color(0.35f, 0.35f, 0.35f, 1f);
                    cb.highlightedColor = Color.grey;
                }
                button.colors = cb;
            }
            i++;
        }
    }

    void UpdateTimeDayMenu()
    {
        StaminaLastRecoveryTime.text = GlobalObject.GetStaminaLastRecoveryTime().ToString();
        // Shows current over maximum stamina, for example "7/7" right after InitializeGameData.
        StaminaText.text = GlobalObject.gStamina.ToString() + "/" + GlobalObject.gStaminaMax.ToString();
        GameStartTime.text = GlobalObject.gApplicationStartTime.ToString();

        StarText.text = "★ " + GlobalObject.gGetHoshiNumberTotal.ToString();


        // 10800000 ms is three hours and 86400000 ms is one day, so the day index changes at 03:00
        // rather than midnight. At 02:00 of day 5, (5×86400000 + 7200000 − 10800000) / 86400000
        // truncates to 4; at 04:00 it gives 5.
        UInt32 t = ((UInt32)((GlobalObject.GetTime() - 10800000l) / 86400000l)); // 経過日数を取得(3時間戻してから計算)
        // Prints the eGameFlagDailyBonus1 flag beside t so the two day numbers can be compared on
        // screen.
        DailyBonusDay.text = "デイリー日 " + (GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1)).ToString() + "/" + t.ToString();
        DailyBonusContinue.text = "デイリー連続 " + (GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2)).ToString();
    }

    void UpdateFlagsMenu()
    {
        // Flag number i is the button's position in this panel. That order must match the n each
        // button passes to OnClickChangeFlag, or the colours will describe a different flag than
        // the one the button toggles.
        Button[] buttons = FlagsSettingMenu.GetComponentsInChildren<Button>();
        int i = 0;
        foreach (Button button in buttons)
        {
            ColorBlock cb = button.colors;

            if (GlobalObject.GetFlag(i) > 0)
            {
                cb.highlightedColor = new Color(0.35f, 0.7f, 0.7f, 1f);
                cb.normalColor = Color.cyan;
            }
            else
            {
                cb.normalColor = new Color(0.35f, 0.35f, 0.35f, 1f);
                cb.highlightedColor = Color.grey;
            }
            button.colors = cb;

            i++;
        }
    }

    void Update()
    {
        if (DebugMode == EDebugState.eStamina)
        {
            // Refreshed only on the stamina tab; the date label below updates on every frame.
            StaminaNowTime.text = GlobalObject.GetTime().ToString();
        }

        long time = GlobalObject.GetTime();
        // GetTime is in milliseconds, and multiplying by TicksPerMillisecond (10000) turns it into
        // DateTime ticks counted from 0001-01-01. A value of 1000 becomes 10000000 ticks, one
        // second past that start.
        DateTime date = new DateTime(time * TimeSpan.TicksPerMillisecond);

        DateTimeText.text = date.ToString();
    }

    public void OnClickDebugMenuClose()
    {
        // Loading Title replaces this scene. GlobalObject's fields are static, so the scene load
        // alone does not clear the edits made here.
        SceneManager.LoadScene("Title");
    }


    /// <summary>
    /// Selects the area and toggles it: any value above zero becomes 0, and zero or below becomes
    /// 1. Both panels are then redrawn, so the stage panel switches to the clicked area's scores.
    /// </summary>
    public void OnClickSetAreaSetting(int area)
    {
        SelectArea = area;

        if (GlobalObject.gArea[area] > 0)
        {
            GlobalObject.gArea[area] = 0;
        }
        else
        {
            GlobalObject.gArea[area] = 1;
        }
        UpdateAreaMenu();

        UpdateStageMenu();
    }

    /// <summary>
    /// Changes no game data. The redraw leaves the stage colours as they were, since they depend
    /// only on SelectArea.
    /// </summary>
    public void OnClickSetStageSetting(int stage)
    {
        SelectStage = stage;

        UpdateStageMenu();
    }

    public void OnClickSetCharacterSetting(int chara)
    {
        // 未実装なら取得不可
        if (GlobalObject.gGetHoshikui[chara] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist)
        {
            return;
        }

        // The selection is recorded only after the NoExsist guard, so clicking an unimplemented
        // character leaves both the selection and the colours unchanged.
        SelectCharacter = chara;

        if (GlobalObject.gGetHoshikui[chara] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist)
        {
            GlobalObject.gGetHoshikui[chara] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite; // お気に入りに変更
        }
        else if (GlobalObject.gGetHoshikui[chara] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite)
        {
                // eHoshikuiFavourite goes back to eHoshikuiGetNone, so a full cycle is four clicks.
                GlobalObject.gGetHoshikui[chara] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNone;
        }
        else if (GlobalObject.gGetHoshikui[chara] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNone)
        {
            GlobalObject.gGetHoshikui[chara] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase;
        }
        else
        {
            // Cycle per click is None → Purchase → Exsist → Favourite → None. This else branch takes
            // eHoshikuiGetPurchase and any other value not listed above, and sets eHoshikuiGetExsist.
            GlobalObject.gGetHoshikui[chara] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist; // 1→2
        }

        UpdateCharacterMenu();
    }

    /// <summary>
    /// Example with three kinds set to Purchase, NoExsist and None. The first count is 1 and the
    /// second is 2, neither equal to 3, so every entry, the NoExsist one included, is set to
    /// Purchase before SetNotImplemented runs.
    /// </summary>
    public void OnCllickChangeAllCharacterSetting()
    {
        int i;


        // 未実装を除いて全部フレンドか？
        int flg = 0;
        // eHoshikuiGetNoExsist entries count toward the total, so they never stop the "all Exsist" test
        // from passing.
        for (i = 0; i < GlobalObject.gHoshikuiKindMax; i++)
        {
            if ((GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist) ||
                (GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist))
            {
                flg++;
            }
        }

        // Bulk cycle: all Exsist → all None, all Purchase → all Exsist, anything else → all Purchase.
        // With none implemented, the first test passes and everything is set to None.
        if (flg == GlobalObject.gHoshikuiKindMax)
        {
            // 全部未所持に
            for (i = 0; i < GlobalObject.gHoshikuiKindMax; i++)
            {
                GlobalObject.gGetHoshikui[i] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNone;
            }
        }
        else
        {
            // 未実装を除いて全部所持か？
            flg = 0;
            for (i = 0; i < GlobalObject.gHoshikuiKindMax; i++)
            {
                if ((GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase) ||
                    (GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist))
                {
                    flg++;
                }
            }

            if (flg == GlobalObject.gHoshikuiKindMax)
            {
                // 全部フレンドに
                for (i = 0; i < GlobalObject.gHoshikuiKindMax; i++)
                {
                    GlobalObject.gGetHoshikui[i] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;
                }
            }
            else
            {
                // 全部所持に
                for (i = 0; i < GlobalObject.gHoshikuiKindMax; i++)
                {
                    GlobalObject.gGetHoshikui[i] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase;
                }
            }
        }

        // 表示がされない星くいを変更
        GlobalObject.SetNotImplemented();

        // The loops above overwrite every entry, eHoshikuiGetNoExsist ones too. Redrawing after
        // SetNotImplemented makes the colours show the array as that call leaves it.
        UpdateCharacterMenu();
    }


    /// <summary>
    /// Unimplemented costumes are ignored before SelectCostume is written, as with characters.
    /// </summary>
    public void OnClickSetCostumeSetting(int costume)
    {
        // 未実装なら取得不可
        if (GlobalObject.gGetCostume[costume] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist)
        {
            return;
        }

        SelectCostume = costume;

        if (GlobalObject.gGetCostume[costume] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave)
        {
            GlobalObject.gGetCostume[costume] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetNone; // 2→0
        }
        else if (GlobalObject.gGetCostume[costume] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNone)
        {
            GlobalObject.gGetCostume[costume] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetPurchase; // 0→1
        }
        else
        {
            // This else branch takes eCostumeGetPurchase and any value not listed above and sets
            // eCostumeGetHave, so the cycle is None → Purchase → Have → None.
            GlobalObject.gGetCostume[costume] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave; // 1→2
        }

        UpdateCostumeMenu();
    }

    /// <summary>
    /// Example with two costumes, Have and Purchase: the first count is 1 and the second is 1, so
    /// both become Purchase. The next click finds both Purchase and sets both to Have, and the one
    /// after that sets both to None.
    /// </summary>
    public void OnCllickChangeAllCostumeSetting()
    {
        int i;


        // 未実装を除いて全部お気に入りか？
        int flg = 0;
        // Same three-way bulk cycle as the characters, using eCostumeGetHave in place of Exsist.
        for (i = 0; i < GlobalObject.gCostumeKindMax; i++)
        {
            if ((GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave) ||
                (GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist))
            {
                flg++;
            }
        }

        // All Have (or NoExsist) → all None, all Purchase → all Have, anything else →
        // all Purchase.
        if (flg == GlobalObject.gCostumeKindMax)
        {
            // 全部未所持に
            for (i = 0; i < GlobalObject.gCostumeKindMax; i++)
            {
                GlobalObject.gGetCostume[i] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetNone;
            }
        }
        else
        {
            // 未実装を除いて全部所持か？
            flg = 0;
            for (i = 0; i < GlobalObject.gCostumeKindMax; i++)
            {
                if ((GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetPurchase) ||
                    (GlobalObject.gGetCostume[i] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist))
                {
                    flg++;
                }
            }

            if (flg == GlobalObject.gCostumeKindMax)
            {
                // 全部お気に入りに
                for (i = 0; i < GlobalObject.gCostumeKindMax; i++)
                {
                    GlobalObject.gGetCostume[i] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave;
                }
            }
            else
            {
                // 全部所持に
                for (i = 0; i < GlobalObject.gCostumeKindMax; i++)
                {
                    GlobalObject.gGetCostume[i] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetPurchase;
                }
            }
        }

        // As with characters, the bulk loops above also overwrite NoExsist costumes, and the
        // redraw comes after this call.
        GlobalObject.SetNotImplemented();

        UpdateCostumeMenu();
    }

    public void OnClickSetCostumeSuitSetting(int costumeSuit)
    {
        // 未実装なら取得不可
        if (GlobalObject.gGetCostumeSuit[costumeSuit] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist)
        {
            return;
        }

        // Same None → Purchase → Have → None cycle as costumes, applied to gGetCostumeSuit.
        // SelectCostume is not changed here.
        if (GlobalObject.gGetCostumeSuit[costumeSuit] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave)
        {
            GlobalObject.gGetCostumeSuit[costumeSuit] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetNone; // 2→0
        }
        else if (GlobalObject.gGetCostumeSuit[costumeSuit] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNone)
        {
            GlobalObject.gGetCostumeSuit[costumeSuit] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetPurchase; // 0→1
        }
        else
        {
            GlobalObject.gGetCostumeSuit[costumeSuit] = (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave; // 1→2
            // Only on the step to eCostumeGetHave, GetCostumeSuit is called and the costume buttons are
            // recoloured as well as the outfit buttons.
            GlobalObject.GetCostumeSuit(costumeSuit, GlobalObject.ECostumeGetStasus.eCostumeGetHave);
            // Recolours the costume buttons, since the GetCostumeSuit call above is the one place
            // in this handler where costume state may change.
            UpdateCostumeMenu();
        }

        // Runs on every accepted click, whichever branch was taken.
        UpdateCostumeSuitMenu();
    }

    public void OnClickAddStamina()
    {
        // Adds 10 through GainStamina. Any capping against the maximum is left to that method, and
        // the label then shows the resulting current/max pair.
        GlobalObject.GainStamina(10);
        UpdateTimeDayMenu();
    }
    public void OnClickSetStaminaMax()
    {
        // Passes 999 to SetStaminaMax and redraws, so the label shows whatever current/max pair
        // that call leaves.
        GlobalObject.SetStaminaMax(999);
        UpdateTimeDayMenu();
    }
    public void OnClickAddStar()
    {
        // Writes the star total directly, bypassing any GlobalObject method; the ★ label updates
        // at once.
        GlobalObject.gGetHoshiNumberTotal += 10000;
        UpdateTimeDayMenu();
    }
    public void OnClickIncreaseDay()
    {
        // 86400000 ms is 24 × 60 × 60 × 1000, one day. The redraw shows the day index t that
        // results from the new offset.
        GlobalObject.SetAdditionalTime(86400000l);
        UpdateTimeDayMenu();
    }
    public void OnClickDecreaseDay()
    {
        // The same one-day step backwards. Because of the three-hour shift, t drops by exactly one
        // for each click.
        GlobalObject.SetAdditionalTime(-86400000l);
        UpdateTimeDayMenu();
    }
    public void OnClickDataInitialize()
    {
        // Public entry point for the reset button; the reset itself and the redraw happen in
        // InitializeGameData.
        InitializeGameData();
    }
    public void OnClickChangeFlag(int n)
    {
        Debug.Log("chg flg " + n.ToString());
        // A value of 0 becomes 1 and any other value becomes 0. A flag stored as 2 therefore
        // clears on the first click.
        if (GlobalObject.GetFlag(n) == 0)
        {
            GlobalObject.SetFlag(n, 1);
        }
        else
        {
            GlobalObject.SetFlag(n, 0);
        }
        UpdateFlagsMenu();
    }


    /// <summary>
    /// Each tab handler stores the mode, so Update and InitializeGameData see it, and then applies
    /// visibility.
    /// </summary>
    public void OnClickDebugAreaStage()
    {
        DebugMode = EDebugState.eAreaStage;
        ChangeMenuVisuble(DebugMode);
    }
    public void OnClickDebugCharacterCostume()
    {
        DebugMode = EDebugState.eCharacterCostume;
        ChangeMenuVisuble(DebugMode);
    }

    public void OnClickDebugStamina()
    {
        DebugMode = EDebugState.eStamina;
        ChangeMenuVisuble(DebugMode);
    }

    public void OnClickDebugFlags()
    {
        DebugMode = EDebugState.eFlags;
        ChangeMenuVisuble(DebugMode);
    }

    /// <summary>
    /// Each group is switched on only for its own mode and off otherwise, so exactly one group is
    /// visible after every call. Panels shown here are not recoloured; they keep the colours from
    /// their last update while they were active.
    /// </summary>
    public void ChangeMenuVisuble(EDebugState mode)
    {
        // エリア、ステージ
        if (mode == EDebugState.eAreaStage)
        {
            AreaSettingMenu.SetActive(true);
            StageSettingMenu.SetActive(true);
        }
        else
        {
            AreaSettingMenu.SetActive(false);
            StageSettingMenu.SetActive(false);
        }

        // キャラ、コスチューム
        if (mode == EDebugState.eCharacterCostume)
        {
            // The bulk-change buttons are separate objects and must be toggled alongside the
            // character and costume panels.
            CharacterSettingMenu.SetActive(true);
            CostumeSettingMenu.SetActive(true);
            CostumeSuitSettingMenu.SetActive(true);
            AllCharacterButton.gameObject.SetActive(true);
            AllCostumeButton.gameObject.SetActive(true);
        }
        else
        {
            CharacterSettingMenu.SetActive(false);
            CostumeSettingMenu.SetActive(false);
            CostumeSuitSettingMenu.SetActive(false);
            AllCharacterButton.gameObject.SetActive(false);
            AllCostumeButton.gameObject.SetActive(false);
        }

        // 時間、日
        if (mode == EDebugState.eStamina)
        {
            // Only Text labels live on this panel; Update keeps StaminaNowTime current while it is
            // shown.
            TimeDaysSettingMenu.SetActive(true);

        }
        else
        {
            TimeDaysSettingMenu.SetActive(false);
        }

        // フラグ
        if (mode == EDebugState.eFlags)
        {
            FlagsSettingMenu.SetActive(true);
        }
        else
        {
            FlagsSettingMenu.SetActive(false);
        }
    }


}
