/*
 * Drives the screen shown after a stage ends. Start totals the selected area's stage scores from
 * GlobalObject, raises the area's unlock progress in gArea, and records which rewards are now due:
 * a character, a costume, a gift item, a star bonus, or a present for clearing all areas. Those
 * pending rewards wait in fields, and ChangeResultDisplay hands them out one per call in a fixed
 * priority, showing each one's window through ChangeMode and clearing its field.
 * OnClickGotoAreaSelect moves through this queue one press at a time, and a press made while the
 * plain result window is shown loads the Menu scene. Update refreshes the star and stamina counts
 * each frame, and the other handlers cover retry, costume changes, sharing and popup windows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class GameResult : MonoBehaviour
{
    /// <summary>
    /// Each value except eResult has its own reward window. ChangeMode shows most of them by
    /// toggling a scene object, but the two Area6 values create a new copy of a prefab instead.
    /// </summary>
    public enum EGameResultState
    {
        eResult,   
        eHoshikuiGet,
        eCostumeGet,
        eCostumeCanPurchase,
        eItemGet,
        eHoshiGet,
        eArea6ClearPresentGet,
        eArea6PerfectClearPresentGet
    };

    /// <summary>
    /// OnClickGotoAreaSelect branches on this value: only eResult leaves the scene, and any other
    /// value moves on to the next pending reward.
    /// </summary>
    private EGameResultState resultState = EGameResultState.eResult;

    public GameObject ResultWindow;
    public GameObject HoshikuiGetWindow;
    public GameObject CostumeGetWindow;
    public GameObject CostumeCanPurchaseWindow;
    public GameObject ItemGetWindow;
    public GameObject HoshiGetWindow;
    public GameObject Clear6PresentWindow;
    public GameObject Hoshikui;
    public GameObject Header;
    public GameObject Footer;

    public Text HoshiTakeNumberText;

    public Text StaminaNowText;
    public Text StaminaMaxText;

    public Text ResultTitleText;

    public ResultAnimation resultAnimation;

    // 星乙女獲得シーン
    public Image HoshikuiIcon;
    public Text HoshikuiNameText;
    public Text HoshikuiDescText;

    // コスチューム獲得シーン
    public Image CostumeIcon1;
    public Text CostumeNameText1;

    public Image CostumeIcon2;
    public Text CostumeNameText2;

    public Text HoshikuiArrivalReasonText;

    // アイテム獲得シーン
    public Text ItemNameText1;

    // 星箱エリア獲得ボーナス受け取りシーン
    public Text HoshiBonusText;

    // 汎用メッセージウィンドウ
    public RectTransform CommonWindow;
    /// <summary>
    /// Hold the newest popup created by OnClickRetry or OnClickGotoAreaSelect;
    /// OnClickCloseCommonWindow removes whatever these refer to when it is called.
    /// </summary>
    RectTransform CommonWindowInst;
    Button CommonWindowButton;

    // エリア6クリアープレゼントメッセージウィンドウ
    public RectTransform CanvasRoot;
    /// <summary>
    /// Created in ChangeMode for the two Area6 states and destroyed in OnClickGotoAreaSelect when
    /// the player moves past that window.
    /// </summary>
    GameObject Clear6WindowInst;
    private Button[] Clear6Buttons;

    // これまでのゲーム結果
    private int getHoshikuiKind;   // 獲得した星乙女
    private int purchaseHoshikuiKind;  // 購入が可能になった星乙女
    private int getCostumeKind;   // 獲得したコスチューム系統
    private int shownHoshikuiKind;    // 獲得ウィンドウに表示中の星乙女（連れていくボタン用）
    private int shownCostumeKind = -1; // 獲得ウィンドウに表示中のコスチューム系統（着用ボタン用）
    private int purchaseCostumeKind;  // 購入が可能になったコスチューム系統
    /// <summary>
    /// Read from GlobalObject.GetCostume in Start, before any reward is granted, so
    /// OnClickRetakeCostume can put back the costume that was worn at the start.
    /// </summary>
    private int retakeCostume; // リトライ時にコスチュームを戻すのに必要な系統ID保持変数
    private int getGiftItemKind;  // プレゼントアイテムの種類
    private int getAreaBonusHoshi; // 獲得した星の数
    /// <summary>
    /// 0 means nothing pending, 1 means the all-areas-cleared present, and 2 means the
    /// all-areas-perfect present. Start sets 2 after 1, so the value is 2 when both become due in
    /// the same run.
    /// </summary>
    private int getClear6Present; // 他プレゼント

    // 星乙女アイコン
    public Sprite[] CharaSelectIcon;
    // コスチュームアイコン
    public Sprite[] CostumeSelectIcon;
    public Sprite[] CostumeSuitSelectIcon;
    // 他プレゼント
    public Sprite CharaShopArriveSec;
    public Sprite Clear6Image2;

    // サウンド
    public AudioClip Ok1SE;
    public AudioClip getJingle;
    /// <summary>
    /// Taken in Start from the first and second AudioSource components on this GameObject; sound02
    /// plays the jingle for each reward window.
    /// </summary>
    private AudioSource sound01; // SE用
    private AudioSource sound02; // ジングル用

    /// <summary>
    /// Shows the window that belongs to mode and hides the others. The result window, header and
    /// character are shown or hidden as one group, and the footer is set inactive in both branches.
    /// </summary>
    private void ChangeMode(EGameResultState mode)
    {
        if (mode == EGameResultState.eResult)
        {
            ResultWindow.SetActive (true);
            Header.SetActive (true);
            Hoshikui.SetActive (true);
        } else {
            ResultWindow.SetActive (false);
            Header.SetActive (false);
            Hoshikui.SetActive (false);
        }

        if (mode == EGameResultState.eHoshikuiGet)
        {
            HoshikuiGetWindow.SetActive (true);
            Footer.SetActive (false);
        } else {
            HoshikuiGetWindow.SetActive (false);
            Footer.SetActive (false);
        }
        if (mode == EGameResultState.eCostumeGet)
        {
            CostumeGetWindow.SetActive (true);
        } else {
            CostumeGetWindow.SetActive (false);
        }
        if (mode == EGameResultState.eCostumeCanPurchase)
        {
            CostumeCanPurchaseWindow.SetActive (true);
        } else {
            CostumeCanPurchaseWindow.SetActive (false);
        }
        if (mode == EGameResultState.eItemGet)
        {
            ItemGetWindow.SetActive (true);
        } else {
            ItemGetWindow.SetActive (false);
        }
        if (mode == EGameResultState.eHoshiGet)
        {
            HoshiGetWindow.SetActive (true);
        } else {
            HoshiGetWindow.SetActive (false);
        }
        // Builds a new copy of the present prefab under CanvasRoot and wires its buttons by their
        // order from GetComponentsInChildren. The first button opens a web page and the second
        // calls OnClickGotoAreaSelect. The prefab must contain at least two buttons, or the index
        // throws.
        if (mode == EGameResultState.eArea6ClearPresentGet)
        {
            Clear6WindowInst = Instantiate (Clear6PresentWindow);
            // Passing false for worldPositionStays keeps the prefab's local layout relative to the
            // canvas it now belongs to.
            Clear6WindowInst.transform.SetParent (CanvasRoot, false);
            Clear6WindowInst.gameObject.SetActive (true);
            Clear6Buttons = Clear6WindowInst.GetComponentsInChildren<Button> ();
            Clear6Buttons [0].onClick.AddListener (() => {
                OnClickJumpURL ("http://www.studio.example/smartphone/hoshikui/present/clear-present.html");
            });
            Clear6Buttons [1].onClick.AddListener (() => {
                OnClickGotoAreaSelect ();
            });
        }
        // Uses the same prefab as the clear present, then swaps in the perfect-clear message and
        // Clear6Image2. It finds the children by GameObject name, so those names must match the
        // prefab or the defaults stay in place.
        if (mode == EGameResultState.eArea6PerfectClearPresentGet)
        {
            Clear6WindowInst = Instantiate(Clear6PresentWindow);
            Clear6WindowInst.transform.SetParent(CanvasRoot,false);
            Clear6WindowInst.gameObject.SetActive (true);
            var texts = Clear6WindowInst.GetComponentsInChildren<Text>();
            foreach (Text t in texts) {
                if (t.name == "WallPaperPresentText") {
                    t.text = "すごい！\n完全クリアーおめでとう！\n\nここまでプレイしてくれたお礼に待ち受け画像をプレゼント！\n専用ページに行って受け取ってね";
                }
            }
            var images = Clear6WindowInst.GetComponentsInChildren<Image>();
            foreach (Image i in images) {
                if (i.name == "WallPaperPresentImg") {
                    i.sprite = Clear6Image2;
                }
            }
            Clear6Buttons = Clear6WindowInst.GetComponentsInChildren<Button> ();
            Clear6Buttons [0].onClick.AddListener (() => {
                OnClickJumpURL ("http://www.studio.example/smartphone/hoshikui/present/perfect-present.html");
            });
            Clear6Buttons [1].onClick.AddListener (() => {
                OnClickGotoAreaSelect ();
            });
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Shows the result window before any reward logic runs, so the screen starts in a known
        // layout.
        resultState = EGameResultState.eResult;
        ChangeMode(resultState);

        // 選択中エリアとステージ番号
        int selectArea = GlobalObject.gSelectedArea-1;
        int selectStage = GlobalObject.gSelectedStage-1;

        ResultTitleText.text = GlobalObject.gResultTitle;

        // 取得している星箱の合計数
        HoshiTakeNumberText.text = GlobalObject.gGetHoshiNumberTotal.ToString();

        // サウンド
        var childs = GetComponents<AudioSource>();
        sound01 = childs[0];
        sound01.clip = Ok1SE;
        sound02 = childs[1];
        sound02.clip = getJingle;
        sound01.volume = (float)GlobalObject.gSEVolume;
        sound02.volume = (float)GlobalObject.gSEVolume;

        int selectAreaScore = 0; // このエリア全体のスコア
        int selectAreaCleardNum = 0; // このエリアのクリアーしたステージ数
        int selectAreaPassingNum = 0; // このエリアの合格したステージ数
        getAreaBonusHoshi = 0; // このエリアをクリアーしたらもらえる星の数
        // ゲーム結果で出現する星乙女結果シーンを分類する
        // ・ステージクリアー数４つ以上で解放・・・このエリアで「獲得した」星乙女
        // ・エリアのステージを全部クリアーすると登場・・・このエリアの「購入が可能になった」星乙女
        // ・ステージクリアー数３つ以上で登場・・・このエリアの「購入が可能になった」コスチューム

        // このエリアの集計
        for (int i = 0; i <GlobalObject.gStageNum; i++) {
            int getScore = GlobalObject.GetScore (selectArea, i);
            selectAreaScore += getScore;
            int passingScore = GlobalObject.instance.StagePassingMark[selectArea*GlobalObject.gStageNum+i];
            if (getScore > 0) {
                selectAreaCleardNum++;
            }
            if (getScore >= passingScore) {
                selectAreaPassingNum++;
            }
        }

        // エリアクリアー
        if (selectAreaPassingNum == GlobalObject.gStageNum) {
            if (GlobalObject.gArea [selectArea] <= GlobalObject.gStageNum) {
                GlobalObject.gArea [selectArea] = GlobalObject.gStageNum + 1;

                if (selectArea + 1 < GlobalObject.gAreaNum) { // 最終エリアクリアーは除く
                    if (GlobalObject.gArea [selectArea + 1] == 0) {
                        GlobalObject.gArea [selectArea + 1] = 1; // 次のエリアがロックされていた場合は１ステージ目まで
                    }
                }

                // エリアクリアー報酬を受け取る
                getAreaBonusHoshi = GlobalObject.instance.AreaClearGetHoshiBonus[selectArea];
            }
        }

        // ４ステージ以上クリアーしたら次のエリアが開く
        if (selectAreaCleardNum >= 4 && GlobalObject.gArea [selectArea] < selectAreaCleardNum) {
            Debug.Log("Area Release Check1");
            if (selectAreaCleardNum == 4 && GlobalObject.gArea [selectArea] <= 3) {
                Debug.Log("Area Release Check2");
                GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease, GlobalObject.gSelectedArea + 1); // 「isExtra… 次エリア解放演出フラグ」セットする
            }
            GlobalObject.gArea [selectArea] = selectAreaCleardNum;

            if (selectArea + 1 < GlobalObject.gAreaNum) { // 最終エリアクリアーは除く
                if (GlobalObject.gArea [selectArea + 1] == 0) {
                    GlobalObject.gArea [selectArea + 1] = 1; // 次のエリアがロックされていた場合は１ステージ目まで
                }
            }
        }

        // エリアで獲得する星乙女
        int getCharaID1 = GlobalObject.instance.HoshikuiGetConditions1[selectArea]; // 演出１:エリアのステージを４つクリア
        int getCharaID2 = GlobalObject.instance.HoshikuiGetConditions2[selectArea]; // 演出２:エリアのステージを全部クリア
        getHoshikuiKind = 0; // 星乙女
        purchaseHoshikuiKind = 0; // ショップで購入する
        getGiftItemKind = 0; // プレゼントアイテム
        if (getCharaID2 > 0 && GlobalObject.gGetHoshikui[getCharaID2 - 1] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNone && selectAreaCleardNum == 6) {
            purchaseHoshikuiKind = getCharaID2 - 1;
            // Swaps the heading image in the character window to the shop version, because this
            // character is bought rather than given.
            HoshikuiGetWindow.transform.Find ("ResultCharacterGetSec").GetComponent<Image> ().sprite = CharaShopArriveSec; // アイコンを変える
            HoshikuiArrivalReasonText.text = "エリア " + (selectArea + 1) + " のステージを全てクリアーしたから「" + GlobalObject.instance.HoshikuiName[purchaseHoshikuiKind] + "」が登場したよ！　ショップをみてね！";
        } else if (getCharaID1 > 0 && GlobalObject.gGetHoshikui[getCharaID1 - 1] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNone && selectAreaCleardNum >= 4) {
            getHoshikuiKind = getCharaID1 - 1;
            HoshikuiArrivalReasonText.text = "エリア " + (selectArea + 1) + " のステージを４つクリアーしたから、" + GlobalObject.instance.HoshikuiName[getHoshikuiKind] + "が来てくれたよ";
        }

        // エリア1でプレゼントアイテムの入手
        if (selectArea == 0 && selectAreaCleardNum >= 4 && GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagGiftArea1)==0) {
            getGiftItemKind = 6; // アイテムIDはProfileItemUseのDB参考
            ItemNameText1.text = GlobalObject.instance.ItemName [getGiftItemKind - 1];
        }

        // エリアで獲得するコスチューム
        int getCostumeID1 = GlobalObject.instance.CostumeGetConditions1[selectArea]; // 演出１　購入で入手
        int getCostumeID3 = GlobalObject.instance.CostumeGetConditions3[selectArea]; // 演出３　プレイで入手
        retakeCostume = GlobalObject.GetCostume ();
        getCostumeKind = -1; // コスチューム
        purchaseCostumeKind = -1; // ショップで購入する
        if (getCostumeID3 > 0 &&
            (GlobalObject.gGetCostumeSuit [getCostumeID3 - 1] == (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetNone
            || GlobalObject.gGetCostumeSuit [getCostumeID3 - 1] == (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetPurchase)
            && selectAreaCleardNum >= 4) {
            getCostumeKind = getCostumeID3 - 1;
        } else if (getCostumeID1 > 0 && GlobalObject.gGetCostumeSuit [getCostumeID1 - 1] == (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetNone && selectAreaCleardNum >= 3) {
            purchaseCostumeKind = getCostumeID1 - 1;
        }

        // エリアクリアーしたらプレゼント
        int areaCleardNum = 0; // エリアクリアー数
        int perfectCleardNum = 0; // エリアパーフェクトクリアー数
        for (int i = 0; i < 6; i++) {
            if (GlobalObject.gArea [i] >= 4) {
                areaCleardNum++;
            }
            if (GlobalObject.gArea [i] == GlobalObject.gStageNum + 1) {
                perfectCleardNum++;
            }
        }
        getClear6Present = 0;
        if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent1) == 0 && areaCleardNum == 6) {
            getClear6Present = 1;
            GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent1, 1);
        }
        if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent2) == 0 && perfectCleardNum == 6) {
            getClear6Present = 2;
            GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent2, 1);
        }

        // Shows the first pending reward at once, or returns eResult when none is pending.
        resultState = ChangeResultDisplay ();

        // The score animation is set up only when no reward window is showing. Otherwise
        // OnClickGotoAreaSelect sets it up after the last reward.
        if (resultState == EGameResultState.eResult) {
            ResultTitleText.text = GlobalObject.gResultTitle;
            resultAnimation.Setup (GlobalObject.instance.StagePassingMark [selectArea * GlobalObject.gStageNum + selectStage], GlobalObject.GetHoshiNumber (), GlobalObject.GetScore (selectArea, selectStage));
        }

        if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstStageClear) == 0) {
            GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstStageClear, 1); // このゲームスタート後、最初のゲーム終了
        }

        // Saves after every change above, including reward flags and gArea. The rewards that
        // ChangeResultDisplay grants after the first are saved as OnClickGotoAreaSelect reaches them.
        GlobalObject.SaveGameData ();
    }

    // Update is called once per frame
    void Update ()
    {
        // Read every frame because the star bonus and stamina can change after Start.
        HoshiTakeNumberText.text = GlobalObject.gGetHoshiNumberTotal.ToString();

        // 取得しているスタミナ量
        StaminaNowText.text = GlobalObject.GainStamina(0).ToString();
        // スタミナ最大値
        StaminaMaxText.text = "/" + GlobalObject.GainStaminaMax().ToString();
    }

    // ゲーム結果　エリアセレクトシーンへ
    public void OnClickGotoAreaSelect()
    {
        switch (resultState) {
        case EGameResultState.eResult:
            // 次エリアの解放フラグ
            if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease) == 0) {
                GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeStageSelect;
            } else {
                GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeAreaSelect;
            }
            GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeStageSelect; // 元のステージに戻る
            // Leaves the result screen; the return skips the reward handling below.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
            return;
        }
        // When leaving a present window, its listeners are removed and its copy is destroyed. A
        // common popup then opens on top with a message about collecting the present later, and
        // the code falls through to show the next reward.
        if (resultState == EGameResultState.eArea6ClearPresentGet
            || resultState == EGameResultState.eArea6PerfectClearPresentGet) {
            Clear6Buttons [0].onClick.RemoveAllListeners ();
            Clear6Buttons [1].onClick.RemoveAllListeners ();
            Destroy (Clear6WindowInst.gameObject);
            CommonWindowInst = Instantiate (CommonWindow);
            CommonWindowInst.transform.SetParent (CanvasRoot, false);
            var texts = CommonWindowInst.GetComponentsInChildren<Text>();
            foreach (Text t in texts) {
                if (t.name == "CommonMesText") {
                    t.text = "待ち受け画像は「その他」の「プレゼント」からいつでもダウンロードできるよ！";
                }
            }
            CommonWindowButton = CommonWindowInst.GetComponentInChildren<Button> ();
            CommonWindowButton.onClick.AddListener (() => {
                OnClickCloseCommonWindow();
            });
        }

        // もう一度ゲーム結果画面を表示する
        SoundManager.instance.PlaySE(0); // SE
        // Advances to the next pending reward and saves right away, so each reward granted by this
        // step is stored before the player can leave.
        resultState = ChangeResultDisplay ();
        GlobalObject.SaveGameData ();
        // The queue is empty, so the score animation is set up the same way Start does.
        if (resultState == EGameResultState.eResult) {
            int selectArea = GlobalObject.gSelectedArea-1;
            int selectStage = GlobalObject.gSelectedStage-1;
            ResultTitleText.text = GlobalObject.gResultTitle;
            resultAnimation.Setup (GlobalObject.instance.StagePassingMark [selectArea * GlobalObject.gStageNum + selectStage], GlobalObject.GetHoshiNumber (), GlobalObject.GetScore (selectArea, selectStage));
        }
    }

    // 新しい星乙女を持ってくる
    public void OnClickBringHoshikui()
    {
        // shownHoshikuiKind starts at 0 and is set only by the direct-grant branch of
        // ChangeResultDisplay, so this acts only after a character was given, not made buyable.
        if (shownHoshikuiKind > 0) {
            SoundManager.instance.PlaySE(0); // SE
            GlobalObject.SetHoshikui (shownHoshikuiKind);
        }
    }

    // 新しいコスチュームを着用する
    public void OnClickChangeCostume()
    {
        // shownCostumeKind starts at -1 and is set only when a costume is granted, so the button
        // does nothing before that.
        if (shownCostumeKind >= 0) {
            SoundManager.instance.PlaySE(0); // SE
            GlobalObject.SetCostume (shownCostumeKind);
        }
    }

    // ゲーム開始前の星乙女で戻す
    public void OnClickRetakeCostume()
    {
        // Puts back the costume captured in Start, which undoes OnClickChangeCostume.
        SoundManager.instance.PlaySE(0); // SE
        GlobalObject.SetCostume (retakeCostume);
    }

    // リトライ
    public void OnClickRetry()
    {
        // Spends one stamina point and then reloads the stage scene, falling back to "Game" when
        // gStageName is null. With no stamina left, a popup opens instead.
        if (GlobalObject.GainStamina (0) > 0) {

            SoundManager.instance.PlaySE(0); // SE
            SoundManager.instance.StopBGM();
            GlobalObject.GainStamina (-1);
            if (GlobalObject.gStageName == null) {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
            } else {
                UnityEngine.SceneManagement.SceneManager.LoadScene(GlobalObject.gStageName);
            }
        } else {
            // スタミナが足ない場合はお知らせウィンドウを表示する
            CommonWindowInst = Instantiate (CommonWindow);
            CommonWindowInst.transform.SetParent (CanvasRoot, false);
            var texts = CommonWindowInst.GetComponentsInChildren<Text>();
            foreach (Text t in texts) {
                if (t.name == "CommonMesText") {
                    t.text = "スタミナがなくなったよ\nこんぺいとうで回復しよう";
                }
            }
            CommonWindowButton = CommonWindowInst.GetComponentInChildren<Button> ();
            CommonWindowButton.onClick.AddListener (() => {
                OnClickCloseCommonWindow();
            });

        }
    }

    /// <summary>
    /// Needs a popup created first; the listener is removed before the popup's GameObject is
    /// destroyed.
    /// </summary>
    public void OnClickCloseCommonWindow() {
        CommonWindowButton.onClick.RemoveAllListeners();
        Destroy (CommonWindowInst.gameObject);
    }

    /// <summary>
    /// Grants one pending reward per call in this order: direct character, buyable character,
    /// granted costume, buyable costume, gift item, star bonus, clear present, perfect present.
    /// Each branch writes the saved status, shows its window and clears its field, so the next call
    /// moves on. Example: a run with a character, a costume and the bonus shows the character from
    /// Start; presses 1 and 2 show the costume and the stars, press 3 returns to the result, and
    /// press 4 loads Menu.
    /// </summary>
    public EGameResultState ChangeResultDisplay()
    {
        // 新しい星乙女が使える
        if (getHoshikuiKind > 0) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生

            // Marks the character as owned, and records in the first-character flag that a
            // character has been received.
            GlobalObject.gGetHoshikui [getHoshikuiKind] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;
            if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter) == 0) {
                GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter, 1);
            }
            resultState = EGameResultState.eHoshikuiGet;
            ChangeMode (resultState);
            HoshikuiIcon.sprite = CharaSelectIcon [getHoshikuiKind];
            HoshikuiNameText.text = GlobalObject.instance.HoshikuiName [getHoshikuiKind];
            HoshikuiDescText.text = GlobalObject.instance.HoshikuiDesc [getHoshikuiKind];
            shownHoshikuiKind = getHoshikuiKind;
            getHoshikuiKind = 0;

            return resultState;
        }

        // ショップで新しい星乙女が購入できる
        if (purchaseHoshikuiKind > 0) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生

            // Marks the character as buyable in the shop; shownHoshikuiKind is left unchanged, so
            // the bring button stays inactive.
            GlobalObject.gGetHoshikui [purchaseHoshikuiKind] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase;
            if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter) == 0) {
                GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter, 1);
            }
            resultState = EGameResultState.eHoshikuiGet;
            ChangeMode (resultState);
            HoshikuiIcon.sprite = CharaSelectIcon [purchaseHoshikuiKind];
            HoshikuiNameText.text = GlobalObject.instance.HoshikuiName [purchaseHoshikuiKind];
            HoshikuiDescText.text = GlobalObject.instance.HoshikuiDesc [purchaseHoshikuiKind];
            purchaseHoshikuiKind = 0;
            return resultState;
        }

        // 新しいコスチュームが使える
        if (getCostumeKind >= 0) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生

            // Updates both the suit status array and the per-costume status through
            // GetCostumeSuit, then remembers the suit for OnClickChangeCostume.
            GlobalObject.gGetCostumeSuit [getCostumeKind] = (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetHave;
            GlobalObject.GetCostumeSuit(getCostumeKind, GlobalObject.ECostumeGetStasus.eCostumeGetHave);
            if (GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet) == 0) {
                GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet, 1);
            }
            resultState = EGameResultState.eCostumeGet;
            ChangeMode (resultState);
            CostumeIcon1.sprite = CostumeSuitSelectIcon [getCostumeKind];
            CostumeNameText1.text = GlobalObject.instance.CostumeSuitName [getCostumeKind];
            shownCostumeKind = getCostumeKind;
            getCostumeKind = -1;
            return resultState;
        }

        // ショップで新しいコスチュームが購入できる
        if (purchaseCostumeKind >= 0) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生
            GlobalObject.gGetCostumeSuit [purchaseCostumeKind] = (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetPurchase;
            resultState = EGameResultState.eCostumeCanPurchase;
            ChangeMode (resultState);
            CostumeIcon2.sprite = CostumeSuitSelectIcon [purchaseCostumeKind];
            CostumeNameText2.text = GlobalObject.instance.CostumeSuitName [purchaseCostumeKind];
            purchaseCostumeKind = -1;
            return resultState;
        }

        // プレゼントアイテムを獲得する
        if (getGiftItemKind > 0) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生

            // Converts the one-based item ID to an index, and sets the flag that stops the area 1
            // gift from being given again.
            GlobalObject.AddItem (getGiftItemKind - 1);
            GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagGiftArea1, 1);
            resultState = EGameResultState.eItemGet;
            ChangeMode (resultState);
            ItemNameText1.text = GlobalObject.instance.ItemName [getGiftItemKind - 1];
            getGiftItemKind = 0;
            return resultState;
        }

        // 星箱の獲得ボーナスをもらう
        if (getAreaBonusHoshi > 0) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生

            resultState = EGameResultState.eHoshiGet;
            ChangeMode (resultState);
            // The total goes up only here, so the count that Update shows rises once this window
            // appears.
            HoshiBonusText.text = getAreaBonusHoshi.ToString () + "個";
            GlobalObject.gGetHoshiNumberTotal += getAreaBonusHoshi;
            getAreaBonusHoshi = 0;
            return resultState;
        }

        // 他プレゼント１
        if (getClear6Present == 1) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生
            resultState = EGameResultState.eArea6ClearPresentGet;
            ChangeMode (resultState);
            getClear6Present = 0;
            return resultState;
        }
        if (getClear6Present == 2) {
            sound02.PlayOneShot(sound02.clip); // ジングル再生
            resultState = EGameResultState.eArea6PerfectClearPresentGet;
            ChangeMode (resultState);
            getClear6Present = 0;
            return resultState;
        }

        // Nothing is left pending, so the result window is restored.
        ChangeMode (EGameResultState.eResult);

        return EGameResultState.eResult;
    }

    public void OnClickShare() {
        StartCoroutine (Share ());
    }

    /// <summary>
    /// CaptureScreenshot is requested first, then the coroutine waits for the end of the frame
    /// before handing the expected file path under persistentDataPath to SocialConnector.Share.
    /// </summary>
    IEnumerator Share() {
        Application.CaptureScreenshot("screenshot.png");
        yield return new WaitForEndOfFrame();

        string shareText = "ホシクイゲームアプリ"; // シェア画像に添えるテキスト
        string url = "http://www.studio.example/smartphone/hoshikui/";
        string texture_url = Application.persistentDataPath+"/screenshot.png";

        SocialConnector.Share (shareText, url, texture_url);
    }

    /// <summary>
    /// Used by the first button of the present windows to open the present page through
    /// Application.OpenURL.
    /// </summary>
    public void OnClickJumpURL(string url) {
        Application.OpenURL (url);
    }
}
