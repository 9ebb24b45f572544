/*
 * Runs the menu scene. One MonoBehaviour switches between many screens by turning
 * inspector-assigned panels on and off: the area list, stage list, character and costume lists,
 * the item tab, the shops, the profile, the manual and the settings pages. It records the current
 * screen in MenuMode. Start restores the screen named by GlobalObject.gGameScene through
 * InitializeMode. Most Go* methods then rewrite the shared header buttons, arrows, models and
 * title for their screen, and most OnClick* handlers play a sound effect before calling one of
 * them. Progress, inventory, scores and flags live in the static GlobalObject, which this class
 * reads and changes before calling SaveGameData, while Update polls those flags every frame to
 * start tutorials, return to the area list after a release and report purchase results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The panel, button and prefab fields are assigned in the inspector and dereferenced directly by
/// Start and the screen methods, so each of them must be filled in before the scene runs.
/// </summary>
public class MenuControl : MonoBehaviour
{

	/// <summary>
	/// Screen identifiers held in MenuMode. The values are numbered explicitly, and Start copies
	/// GlobalObject.gGameScene straight into MenuMode, so each member's integer must stay stable.
	/// </summary>
	public enum EMenuMode
	{
		eMenuModeAreaSelect = 0,		// エリアセレクト
		eMenuModeStageSelect = 1,		// ステージセレクト
		eMenuModeResult = 2,			// リザルト
		eMenuModeCharacterMenu = 3,		// キャラ選択
		eMenuModeCharacterSelect = 4,	// ほしくい選択
		eMenuModeCostumeSelect = 5,		// コスチューム選択
		eMenuModeCharacterIntoroduce = 6,// ほしくい紹介
		eMenuModeItemMenu = 7,			// アイテムメニュー
		eMenuModeItemUsing = 8,			// アイテムを使用
		eMenuModeShopMenu = 9,			// ショップ
		eMenuModeShopCharacter = 10,	// ほしくいショップ
		eMenuModeShopItem = 11,			// アイテムショップ
		eMenuModeShopCostume = 12,		// コスチュームショップ
		eMenuModeOptionMenu = 13,		// その他メニュー
		eMenuModePlayerProfile = 14,	// プレイヤープロフ
		eMenuModePlayerProfileCloseUp = 15,	// プレイヤープロフ
		eMenuModeNewsInformation = 16,	// おしらせ
		eMenuModePlayingManual = 17,	// あそびかた
		eMenuModeSoundSettingMenu = 18,	// サウンド設定
		eMenuModeCreditsViewer = 19,	// クレジット
		eMenuModeTradeLawViewer = 20,	// 特商法
		eMenuModeNoticeSettingMenu = 21,// 通知設定
		eMenuModeClearPresentMenu = 22,	// プレゼント
	}
	
	/// <summary>
	/// Number of slots per page in the character and costume lists. Page counts round up: 9 listed
	/// entries give (9+7)/8 = 2 pages, and 8 give 1.
	/// </summary>
	private const int ButtonListPageNum = 8;	// 選択リストの表示数
	// 画面切り替え
	public EMenuMode MenuMode;	// メニューモード

	// メニューシーンルートエリア
	public GameObject AreaSelect;	// エリアセレクトメニューエリアル
	public GameObject StageSelect;	// ステージセレクトメニューエリアル
	public GameObject MainMenu;		// メインメニュー
	public GameObject Header;		// ヘッダーエリア
	public GameObject Contents;		// コンテンツエリア

	// メニュー
	public GameObject CharacterMenu;	// キャラメニュー
	public GameObject ButtonListMenu;	// ボタンリストメニュー
	
	public GameObject CharaIntroMenu;	// キャラ紹介メニュー
	/// <summary>
	/// Active on the introduction page only while the shown character is owned or a favourite.
	/// </summary>
	public GameObject CharaIntroMenuButton;
	
	public GameObject ItemMenu;	// アイテムメニュー
	public GameObject PopupWindowMenu;	// アイテム購入ポップアップ
	public GameObject PurchaseWindowMenu;	// 課金メニューウィンドウ
	public GameObject PurchaseCostumeWindowMenu;	// 課金メニューウィンドウ（ほしくい）
	public GameObject ShopMenu;			// ショップメニュー
	public GameObject OptionMenu;		// その他メニュー
	public GameObject ProfileMenu;		// プロフィールメニュー
	public GameObject ProfileCloseUpMenu;	// プロフィールメニュー
	public GameObject PlayingMenu;		// あそびかたメニュー
	public GameObject PlayingMenuPage;	// あそびかたメニュー
	public Text PlayingMenuPageText;	// あそびかたページ
	/// <summary>
	/// Manual pages indexed by page number through array position. SetPlayingManualPage activates
	/// only the entry whose position equals the requested page.
	/// </summary>
	public GameObject[] PlayingManual;	// あそびかた表示内容
	public GameObject SoundSettingMenu;	// サウンド設定メニュー

	// インスタンス化用に保持
	private RectTransform	CreditsMenuInst = null;
	/// <summary>
	/// Start creates these instances once and the screen methods only toggle them.
	/// StageSelectMenuInst is the exception: OnClickGoStageSelect instantiates a new one each time
	/// it opens a stage list.
	/// </summary>
	private RectTransform	NewsMenuInst = null;
	private RectTransform	TradeLawMenuInst = null;
	private RectTransform	StageSelectMenuInst = null;
	private RectTransform	PushNoticeMenuInst = null;
	private RectTransform	ClearPresentMenuInst = null;
	private RectTransform[] MenuList;	// 選択リスト

	// エリアセレクト用
	public RectTransform	MenuContent;
	public RectTransform	MenuContentRoot;
	/// <summary>
	/// A single row prefab serves the area, item and shop lists. Its children named Area, Item,
	/// Shop, Shop_Costume and Event pick the layout, and each builder hides the others.
	/// ScollItemNoAreaNode is used only for area 7.
	/// </summary>
	public RectTransform	ScollItemNode;
	public RectTransform	ScollItemNoAreaNode;
	
	public GameObject SelectCostumeModel = null;
	/// <summary>
	/// MenuModel is shown on the tab screens and SelectCostumeModel on the character, costume and
	/// introduction screens. Each screen method sets both, and the profile hides both.
	/// </summary>
	public GameObject MenuModel = null;

	public Text MenuTitleText;	// タイトルテキスト:utf32
	public MainTitle MenuTitle;
	// ボタン類
	public Button AreaButton;							// エリアボタン
	public Button CharaButton;							// キャラ選択ボタン
	public Button ItemButton;							// アイテムボタン
	public Button OptionButton;							// その他ボタン
	public Button ShopButton;							// SHOPボタン
	public Button CostumeCastOffButton;					// コスチューム脱がすボタン
	public GameObject ShareButton;						// ほしくいシェアボタン

	// エリアごとのステージ
	public RectTransform[] StageSelectArea;	// ステージ定義用

	// クレジットメニュー
	public RectTransform CreditMenu;
	// おしらせメニュー
	public RectTransform NewsMenu;
	// 特商法メニュー
	public RectTransform TradeLawMenu;
	// 通知設定
	public RectTransform PushNoticeMenu;
	// プレゼントメニュー
	public RectTransform ClearPresentMenu;
	/// <summary>
	/// The gift entry on the options screen. GoOptionMenu only ever switches it on, once either
	/// game-clear present flag is above 0.
	/// </summary>
	public RectTransform PresentMenuButton;

	// コモンウィンドウ
	public RectTransform CommonWindow;
	/// <summary>
	/// Only one common window is tracked. Opening another one overwrites CommonWindowInst, and
	/// IsCommonWindow tells the tutorial coroutines whether a message is still on screen.
	/// </summary>
	private RectTransform CommonWindowInst = null;
	private Button CommonWindowButton = null;
	private bool IsCommonWindow = false;

	// スタミナアウトウィンドウ
	public RectTransform StaminaOutWindow;
	private RectTransform StaminaOutWindowInst = null;

	// 未実装ウィンドウ
	public RectTransform NoImplementedWindow;
	private RectTransform NoImplementedWindowInst = null;
	private Button NoImplementedWindowButton = null;

	// ひな壇
	public RectTransform CanvasRoot;	// Canvasベース

	// チュートリアル
	public RectTransform TutorialAreaSelection;			// エリア選択
	private RectTransform TutorialAreaSelectionInst;

	public RectTransform TutorialFirstItem;				// 初回のみ
	private RectTransform TutorialFirstItemInst;
	
	public RectTransform TutorialFirstShop;				// 初回のみ
	private RectTransform TutorialFirstShopInst;

	public RectTransform TutorialStageSelection1;		// ステージ選択
	private RectTransform TutorialStageSelection1Inst;
	public RectTransform TutorialStageSelection2;		// ステージ選択
	private RectTransform TutorialStageSelection2Inst;

	public RectTransform TutorialFirstGetHoshikui;		// 初回ほしくいゲット
	public RectTransform TutorialFirstGetCostume;		// 初回コスチュームゲット
	private RectTransform TutorialFirstGetHoshikuiInst;
	private RectTransform TutorialFirstGetCostumeInst;

	public GameObject rightArea;

	/// <summary>
	/// 1-based page of the character or costume list. ButtonListPageMax holds the page count and is
	/// set whenever either list opens.
	/// </summary>
	private int ButtonListPage = 0;			// ボタンリスト
	private int ButtonListPageMax = 0;		// ボタンリスト
	
	/// ほしくいアイコン
	public Sprite NoSelectMenuIcon;				// 未選択アイコン
	public Sprite NoSelectMenuButtonIcon;		// 未選択アイコン
	public Sprite SelectMenuIcon;				// 選択アイコン
	
	public Text	HoshiTakeNumberText;			// ほし獲得数
	public Text	StaminaNowText;					// スタミナ現在数
	public Text	StaminaMaxText;					// スタミナ最大数

	/// <summary>
	/// Indexed by the 1-based area number, unlike AreaName, which is indexed by area-1. The area
	/// list never reads element 0.
	/// </summary>
	public Sprite[]	AreaSelectIcon;				// ステージUIアイコン
	public Text StageTotalScore;				// ステージごとのトータル獲得星数

	/// <summary>
	/// Indexed by gGetHoshikui index. The list icons, the introduction page, the shop rows and the
	/// purchase window all use the same index.
	/// </summary>
	public Sprite[] CharaSelectIcon;			// ほしくいアイコン
	public Sprite[] CostumeSelectIcon;			// ほしくいコスチュームアイコン
	public Sprite[] CostumeSuitSelectIcon;		// ほしくいコスチュームアイコン
	/// <summary>
	/// Indexed by item ID minus 1, because inventory slots store 1-based IDs and 0 marks an empty
	/// slot.
	/// </summary>
	public Sprite[] ItemSelectIcon;				// アイテム

	// ポップアップウィンドウ用
	public Text	PopupWinMessage;
	public Button PopupWinButtonOK;
	public Button PopupWinButtonCANCEL;

	public Text	PerchaseWinMessage;
	public Button PerchaseWinButtonCANCEL;

	// プロフィール
	public Text ProfHoshikuiNameText;	// ほしくい名前
	public Text ProfCostumeNameText;	// コスチューム名称
	public Text ProfReleaseAreaText;	// 解放済みエリア
	public Text ProfNormalClearText;	// ノーマルクリアステージ
	public Text ProfPerfectClearText;	// 全獲得ステージ
	public Text ProfHoshikuNumberText;	// ほしくい入手数
	public Text ProfCostumeNumberText;	// コスチューム入手数
	public Text ProfPlayingCountText;	// プレイ回数

	/// <summary>
	/// Images under ButtonListMenu, cached once in Start. With the default includeInactive of
	/// false, children already inactive at that moment are left out. The order of this array
	/// defines which slot each list pass fills, and slots deactivated later stay in it.
	/// </summary>
	private Image[] ListIconImage;
	
	// あそびかたページ変更用ボタン表示
	public Text MenuPageText;
	public Text CharInfoPageText;			// ほしくい紹介ページ
	public Text CharInfoNameText;			// ほしくい名前
	public Text CharInfoDescText;			// ほしくい説明
	
	// ほしくい紹介用
	private int CharInfoCharMax = 0;		// ほしくい

	// コスチューム編集用
	private int CosInfoCostumeMax = 0;		// コスチューム

	// ショップ用
	public Image shopItemImage;				// うりものイメージ
	public Text	shopItemName;				// うりもの名前
	public GameObject shopCostumeSuitFooter;
	/// <summary>
	/// Name shown in the purchase result message. Each confirm step sets it before a purchase can
	/// finish.
	/// </summary>
	private string PurchasingItemName;		// 購入したアイテム
	/// <summary>
	/// Star cost subtracted when a costume purchase completes. It stays 0 when the held stars did
	/// not cover the price. HoshikuiHoshiCost plays the same role for characters.
	/// </summary>
	private int CostumeHoshiCost;			// 消費したえり好みポイント数
	private int HoshikuiHoshiCost;			// 消費したえり好みポイント数

	// ボタンリストスクロール
	private float ScrollButtonX;
	/// <summary>
	/// Starting per-frame scroll speed given by the list arrows. Update applies it and lets it
	/// decay.
	/// </summary>
	public float ScrollButtonXPower;
	
	/// <summary>
	/// 1-based area of the stage list that is open. StartGame builds the scene name and the result
	/// title from it.
	/// </summary>
	private int selectArea = 1;
	/// <summary>
	/// gGetHoshikui index of the character shown on the introduction page. The arrow, bring and
	/// favourite handlers act on it.
	/// </summary>
	private int selectHoshikui = 0;
	
	/// <summary>
	/// Current manual page. Page 0 is the index page, and pages 1 to 14 form four separately
	/// numbered groups.
	/// </summary>
	private int PlayingManualPage;

	// リザルトエリア用
	public GameObject	AreaImageIcon;		// ステージ選択でのアイコン
	public GameObject	BackArrow;			// 戻る矢印
	/// <summary>
	/// Shown in place of BackArrow on the character, costume and introduction screens.
	/// </summary>
	public GameObject	BackArrow2;			// 戻る矢印
	public GameObject	NextArrow;			// 次へ矢印

	// サウンド設定
	public Slider VolumeBGMSetting;
	public Slider VolumeSESetting;

	/// <summary>
	/// Unity calls this once when the scene loads. It creates the five sub-menu instances under
	/// MenuContentRoot, hidden, so later screen switches only toggle them. It then opens the stored
	/// screen and starts BGM 0.
	/// </summary>
	void Start()
	{
		// Restores whichever screen GlobalObject.gGameScene names, so coming back from another
		// scene can land on the stage list instead of the area list.
		MenuMode = GlobalObject.gGameScene;
		// リストのアイコン取得
		ListIconImage = ButtonListMenu.GetComponentsInChildren<Image>();
		MenuList = ItemMenu.GetComponentsInChildren<RectTransform>();

		// クレジットメニューインスタンス化
		CreditsMenuInst = Instantiate(CreditMenu);
		CreditsMenuInst.SetParent(MenuContentRoot, false);
		// Kept alive but hidden. The Go* methods set these instances active or inactive and do not
		// create them again.
		CreditsMenuInst.gameObject.SetActive(false);
		
		// おしらせメニューインスタンス化
		NewsMenuInst = Instantiate(NewsMenu);
		NewsMenuInst.SetParent(MenuContentRoot, false);
		NewsMenuInst.gameObject.SetActive(false);

		// 特商法メニューインスタンス化
		TradeLawMenuInst = Instantiate(TradeLawMenu);
		TradeLawMenuInst.SetParent(MenuContentRoot, false);
		TradeLawMenuInst.gameObject.SetActive(false);

		// 通知設定
		PushNoticeMenuInst = Instantiate(PushNoticeMenu);
		PushNoticeMenuInst.SetParent(MenuContentRoot, false);
		// The save button is taken as the first active Button under the notice menu, so the prefab
		// must keep it ahead of any other button in hierarchy order.
		Button PushNoticeSaveButton = PushNoticeMenuInst.GetComponentInChildren<Button>();
		PushNoticeSaveButton.onClick.AddListener(delegate() {
			OnClickSaveLocalNotice();
		});
		// The menu is hidden only after its button has been found, because GetComponentInChildren
		// with default arguments skips inactive objects.
		PushNoticeMenuInst.gameObject.SetActive(false);

		// プレゼントメニューインスタンス化
		ClearPresentMenuInst = Instantiate(ClearPresentMenu);
		ClearPresentMenuInst.SetParent(MenuContentRoot, false);
		ClearPresentMenuInst.gameObject.SetActive(false);
		
		// Runs after the instances exist, because every screen method it calls toggles them.
		InitializeMode();

		// BGM再生
		SoundManager.instance.StopBGM();
		SoundManager.instance.PlayBGM(0);

	}
	
	// 画面切り替え用
	void InitializeMode()
	{
		// Only some modes have a setup path here. Character select, costume select and
		// introduction do nothing. Modes missing from the switch, such as the shop hub, profile,
		// manual, sound, trade law, notice and present, run no screen method either, so the panels
		// stay as authored in the scene.
		switch( MenuMode ) {
		// エリアセレクト
		case EMenuMode.eMenuModeAreaSelect:
			// Clearing gReturnTitle makes the back button go through the switch in
			// OnClickReturnPrevious. From the area list, that switch's default branch still loads
			// the Title scene.
			GlobalObject.gReturnTitle = false;
			GoAreaSelect();
			break;
		// ステージセレクト
		case EMenuMode.eMenuModeStageSelect:
			// gSelectedArea is written by OnClickGoStageSelect, so the stage list reopens on the
			// area the player last chose.
			OnClickGoStageSelect(GlobalObject.gSelectedArea);
			break;
		// キャラ選択
		case EMenuMode.eMenuModeCharacterMenu:
			GoCharacterMenu();
			break;
		// ほしくい選択
		case EMenuMode.eMenuModeCharacterSelect:
			break;
		// コスチューム選択
		case EMenuMode.eMenuModeCostumeSelect:
			break;
		// ほしくい紹介
		case EMenuMode.eMenuModeCharacterIntoroduce:
			break;
		// アイテムメニュー
		case EMenuMode.eMenuModeItemMenu:
			GoItemMenu();
			break;
		// その他メニュー
		case EMenuMode.eMenuModeOptionMenu:
			GoOptionMenu();
			break;
		case EMenuMode.eMenuModeCreditsViewer:
			GoCreditsViewer();
			break;
		case EMenuMode.eMenuModeNewsInformation:
			GoNewsMenu();
			break;


		// ほしくいショップ
		case EMenuMode.eMenuModeShopCharacter:
			GoCharacterShop();
			break;
		// アイテムショップ
		case EMenuMode.eMenuModeShopItem:
			GoItemShop();
			break;
		// コスチュームショップ
		case EMenuMode.eMenuModeShopCostume:
			GoCostumeShop();
			break;
		}
	}
	
	// 前の画面へ戻る
	public void OnClickReturnPrevious()
	{
		// Back button. It plays SE 2, the same effect the cancel branches in this class use, and
		// then moves to the parent of the current screen.
		SoundManager.instance.PlaySE(2);
		// gReturnTitle overrides the per-screen mapping and loads the Title scene at once. The
		// OnClick tab openers reset it to false.
		if( GlobalObject.gReturnTitle ) {
			GlobalObject.gReturnTitle = false;
			SoundManager.instance.StopBGM();			
			SceneManager.LoadScene("Title");
		}
		else {
			// Mapping: the stage list and the top-level tabs return to the area list. The
			// character and costume lists return to the character menu. The introduction returns
			// to the character list. Each shop returns to the shop hub. Option sub-pages return to
			// the options screen.
			switch( MenuMode ) {
			// エリアセレクト
			case EMenuMode.eMenuModeStageSelect:
			case EMenuMode.eMenuModeCharacterMenu:
			case EMenuMode.eMenuModeItemMenu:
			case EMenuMode.eMenuModeShopMenu:
			case EMenuMode.eMenuModeOptionMenu:
				OnClickGoAreaSelect();
				break;
			// ほしくい選択
			case EMenuMode.eMenuModeCharacterSelect:
			// コスチューム選択
			case EMenuMode.eMenuModeCostumeSelect:
				GoCharacterMenu();
				break;
			// ほしくい紹介
			case EMenuMode.eMenuModeCharacterIntoroduce:
				GoCharacterSelectMenu();
				break;
			// ほしくいショップ
			case EMenuMode.eMenuModeShopCharacter:
			// アイテムショップ
			case EMenuMode.eMenuModeShopItem:
			// コスチュームショップ
			case EMenuMode.eMenuModeShopCostume:
				GoShopMenu();
				break;
			case EMenuMode.eMenuModePlayerProfile:
			case EMenuMode.eMenuModeNewsInformation:
			case EMenuMode.eMenuModeSoundSettingMenu:
			case EMenuMode.eMenuModeCreditsViewer:
			case EMenuMode.eMenuModeTradeLawViewer:
			case EMenuMode.eMenuModeNoticeSettingMenu:
			case EMenuMode.eMenuModeClearPresentMenu:
				GoOptionMenu();
				break;
			
			case EMenuMode.eMenuModePlayingManual:
				// Manual page 0 is the index page. Back from there leaves to the options screen,
				// and back from any content page returns to page 0.
				if( PlayingManualPage == 0 ) {
					GoOptionMenu();
				}
				else {
					PlayingManualPage = 0;
					SetPlayingManualPage(PlayingManualPage);
				}
				break;
			// Area select, result, item using and profile close-up reach this branch and leave for
			// the Title scene.
			default:
				SoundManager.instance.StopBGM();			
				SceneManager.LoadScene("Title");
				break;
			}
		}
	}
	
	
	// エリアセレクト画面を開く
	public void GoAreaSelect()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeAreaSelect;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Area tab. Panels, header buttons and arrows are reset. Rows left from earlier lists and
		// result stars are destroyed. One row per opened area is then instantiated into
		// MenuContent. The header button of the current tab is made non-interactable to mark it.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		PopupWindowMenu.SetActive(false);
		PurchaseWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);

		AreaSelect.SetActive(true);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			// Clearing IsCommonWindow before destroying the window lets waiting tutorial
			// coroutines continue. CommonWindowInst is not reset, but Unity's overloaded
			// comparison reports a destroyed object as null, so this test stays false until a new
			// window is created.
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = false;
		CharaButton.interactable = true;

		// The item tab is clickable only when GetItemCount reports at least one item. Every screen
		// method repeats this test.
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}

		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(true);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(true);

		// タイトル表示
		MenuTitle.SetText("エリアセレクト");
		// Screens that call ActiveButton instead register a title listener right after it, which
		// switches between related screens. This screen registers none.
		MenuTitle.ActiveNormal();

		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		// Objects tagged StageStars belong to the stage list, and each tab screen destroys them
		// when it opens.
		foreach( GameObject go in obj ) {
			Destroy(go);
		}
		
		// スクロール削除
		GameObject[] scrolls = GameObject.FindGameObjectsWithTag("ScrollPanel");
		// Old rows are destroyed before new ones are built. Destroy takes effect at the end of the
		// frame, but rows instantiated after this search are not in the array, so only the stale
		// rows go.
		foreach( GameObject go in scrolls ) {
			Destroy(go);
		}

		// リスト生成
		for( int i = 1; i <= GlobalObject.gAreaNum; i++ ) {
			// A gArea value of 0 means the area is not open, so it gets no row. Areas past 7 are
			// never listed.
			if( GlobalObject.gArea[i-1] == 0 ) {
				continue;
			}
			if( i > 7 ) {
				continue;
			}

			RectTransform node;
			// Area 7 uses its own row prefab. Further down, its button opens NoImplementedWindow
			// instead of a stage list.
			if ( i == 7 ) {
				node = Instantiate(ScollItemNoAreaNode);
			}
			else {
				node = Instantiate(ScollItemNode);
			}
			node.SetParent(MenuContent, false);			
			
			// The name switch hides the Event, Item, Shop and Shop_Costume parts of the row and
			// shows Area. The item and shop builders run the same switch with a different part
			// left visible.
			RectTransform[] list = node.GetComponentsInChildren<RectTransform>();
			foreach( RectTransform item in list ) {
				if( item.gameObject.name == "Event" || item.gameObject.name =="Item" || item.gameObject.name == "Shop" || item.gameObject.name == "Shop_Costume" ) {
					item.gameObject.SetActive(false);
				}
				else if( item.gameObject.name == "Area" ) {
					item.gameObject.SetActive(true);
				}
			}

			// The first Text in the row gets the area label. The loop below also fills the texts
			// named AreaName and AreaNum.
			node.GetComponentInChildren<Text>().text = string.Format("エリア {0}", i);				

			
			// エリア画像の表示
			Image[] img = node.GetComponentsInChildren<Image>();
			foreach( Image item in img ) {
				if( item.gameObject.name == "AreaImage" ) {
					item.sprite = AreaSelectIcon[i];
				}
			}
			
			// エリア名・エリア数
			Text[] txt = node.GetComponentsInChildren<Text>();
			foreach( Text item in txt ) {
				if( item.gameObject.name == "AreaName" ) {
					item.text = GlobalObject.instance.AreaName[i-1];
				}
				if( item.gameObject.name == "AreaNum" ) {
					item.text = string.Format("エリア {0}", i);
				}
			}


			// ボタンイベント追加
			if( i == 7 ) {
				Button btn = node.GetComponentInChildren<Button>();
				btn.onClick.AddListener(delegate() {
					OnClickGoNoAreaSelect();
				});
			}
			else {		
				// The loop counter must be copied. A C# for-loop variable is shared by all
				// iterations, so a closure capturing i would see its final value on every button.
				int area = i;
				Button btn = node.GetComponentInChildren<Button>();
				btn.onClick.AddListener(delegate() {
					OnClickGoStageSelect(area);
				});
			}
			
			// 探索したエリアで演出
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease) == i ) {
				// eGameFlagNextAreaRelease holds the number of a newly opened area, or 0 when
				// none. Only the matching row animates, and only if its prefab has an Animator.
				Animator areaAnimation = node.GetComponentInChildren<Animator>();
				if( areaAnimation ) {
					areaAnimation.SetTrigger("IN");
					Transform area = node.transform.Find("wrap/Area");
					Image[] img1 = area.GetComponentsInChildren<Image>();
					Text[] txt1 = area.GetComponentsInChildren<Text>();
					Image[] img3 = node.transform.Find("wrap/frame").GetComponentsInChildren<Image>();
					// 演出によって非表示をオンにする
					foreach( Image img2 in img1 ) {
						// The row's area images, texts and frame images start disabled while the
						// IN animation plays. The paths wrap/Area and wrap/frame must exist in the
						// prefab for Find to return them.
						img2.enabled = false;
					}
					foreach( Text txt2 in txt1 ) {
						txt2.enabled = false;
					}
					foreach( Image img4 in img3 ) {
						img4.enabled = false;
					}
					// PlayAreaClearDirection clears the release flag after 0.5 s, so the reveal
					// plays once. This string form of StartCoroutine finds the method by name, so
					// renaming the method requires changing this string too.
					StartCoroutine("PlayAreaClearDirection");

					// 新規エリアをフォーカスする
					ScrollRect scrollRect = AreaSelect.gameObject.GetComponent<ScrollRect>();
					// 1.0 is the right end of the horizontal scroll. Rows are added in ascending
					// area order, so the newest area sits there.
					scrollRect.horizontalNormalizedPosition = 1.0f;
				}
			}
			
			// 全ステージ獲得チェック
			bool fASC = true;
			// The all-clear mark appears only if every stage's score reaches that stage's passing
			// mark. StagePassingMark is a flat array ordered by area, then stage: with gStageNum
			// 6, area 2 stage index 0 is entry (2-1)*6+0 = 6.
			for( int j = 0; j < GlobalObject.gStageNum; j++ ) {
				int mark = GlobalObject.instance.StagePassingMark[(i-1)*GlobalObject.gStageNum+j];
				int score = GlobalObject.gScore[i-1, j];
				if( mark > score ) {
					fASC = false;
					break;
				}
			}
			if( fASC ) {
				node.transform.Find("wrap/AreaAllClearMark").gameObject.SetActive(true);
			}
		}

		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAreaSelect) == 0 ) {
			// The first-visit tutorial shows once. Its flag is set to 1 right away, so later
			// visits skip it.
			TutorialAreaSelectionInst = Instantiate(TutorialAreaSelection);
			TutorialAreaSelectionInst.SetParent(CanvasRoot, false);
			TutorialAreaSelectionInst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAreaSelect, 1);
		}
	}
	

	public void GoCharacterMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeCharacterMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Character tab: the same reset as the other tabs, with CharacterMenu and rightArea shown
		// and no list rebuilt.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(true);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(true);
		ItemMenu.SetActive(false);
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = false;

		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}

		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// キャラ選択
		MenuTitle.SetText("キャラクター");
		MenuTitle.ActiveNormal();

		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		foreach( GameObject go in obj ) {
			Destroy(go);
		}
	}
	
	
	/**
	 *	すらいどにゅう
	 *	メニューで「ほしくいを変更する」を選択的と、やるらしい	
	 */
	public void GoCharacterSelectMenu()
	{
		// Opens the paged character list. Unlike the tab screens, it swaps only CharacterMenu,
		// ButtonListMenu and CharaIntroMenu and leaves the other panels as the caller had them.
		MenuMode = EMenuMode.eMenuModeCharacterSelect;
		CharacterMenu.SetActive(false);
		ButtonListMenu.SetActive(true);
		CharaIntroMenu.SetActive(false);
		
		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		
		// The list screens show SelectCostumeModel in place of MenuModel.
		MenuModel.SetActive(false);
		SelectCostumeModel.SetActive(true);

		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(true);
		NextArrow.SetActive(true);

		// キャラ選択
		MenuTitle.SetText("キャラクター選択");
		MenuTitle.ActiveButton();
		// The title becomes a switch to the costume list, and GoCostumeSelectMenu registers the
		// reverse, so tapping the title flips between the two lists.
		MenuTitle.AddListener(delegate() {
			OnClickGotoCostumeSelectMenu();
		});
		
		// キャラ・コスチュームリスト状態表示初期化
		CharInfoCharMax = 0;
		// Counts every character whose status is not NoExsist, whether owned or not. The count
		// sizes the page total here and is the denominator of the counter on the introduction
		// page.
		for( int i = 0; i < GlobalObject.gHoshikuiKindMax; i++ ) {
			if( GlobalObject.gGetHoshikui[i] != (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
				CharInfoCharMax++;
			}
		}
		// リスト構築
		ButtonListPage = 1;
		// Ceiling division: 9 listed characters give (9+7)/8 = 2 pages, 8 give 1, and 0 give 0.
		ButtonListPageMax = ( CharInfoCharMax + (ButtonListPageNum-1) ) / ButtonListPageNum;

		UpdateCharacterSelectMenu();
	}
	
	// キャラリスト描画
	private void UpdateCharacterSelectMenu()
	{
		// Finds the gGetHoshikui index of the first entry on the current page. The walk counts
		// listed (not NoExsist) entries and stops on the one whose count equals (page-1)*8. On
		// page 1 it stops at the first listed index; on page 2 it stops at the ninth listed entry.
		// The entry exists while ButtonListPage stays within 1..ButtonListPageMax.
		int offset = (ButtonListPage-1)*ButtonListPageNum;
		int index = 0;
		int nowpage = 0;
		while( true ) {
			if( GlobalObject.gGetHoshikui[index] != (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
				if( nowpage == offset ) {
					break;
				}
				nowpage++;
			}
			index++;
		}
		
		// Each of the four passes below restarts at topIndex. As long as every row lists its
		// children in the same order, the n-th wrap, CharaImg, MyFavaridStar and CharaName all
		// resolve to the same character.
		int topIndex = index;
		
		// ボタンの背景
		foreach( Image list in ListIconImage ) {
			// Each wrap image is one slot. Past the end of the array the slot is hidden. Owned or
			// favourite entries get SelectMenuIcon. Listed entries with another status, such as
			// the Purchase status sold in the character shop, get NoSelectMenuButtonIcon.
			if( list.name == "wrap" ) {
				if( index >= GlobalObject.gHoshikuiKindMax ) {
					list.gameObject.SetActive(false);
				}
				else {
					// 探索できていないインデックスを飛ばす
					while( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
						index++;
						if( index >= GlobalObject.gHoshikuiKindMax ) {
							break;
						}
					}
	
					if( index >= GlobalObject.gHoshikuiKindMax ) {
						list.gameObject.SetActive(false);
					}
					else if( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist || GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite ) {
						list.gameObject.SetActive(true);
						list.sprite = SelectMenuIcon;
					}
					else {
						list.gameObject.SetActive(true);
						list.sprite = NoSelectMenuButtonIcon;
					}
				}
				// index advances only when a wrap image is handled, so images with other names do
				// not use up characters.
				index++;
			}
		}
		
		// キャラのアイコン
		index = topIndex;
		foreach( Image list in ListIconImage ) {
			// The icon shows only for owned or favourite entries. For other listed entries the
			// slot frame stays while the icon is hidden.
			if( index < GlobalObject.gHoshikuiKindMax && list.name == "CharaImg" ) {
				while( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
					index++;
					if( index >= GlobalObject.gHoshikuiKindMax ) {
						break;
					}
				}

				if( index >= GlobalObject.gHoshikuiKindMax ) {
					list.gameObject.SetActive(false);
				}
				else if( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist || GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite ) {
					list.gameObject.SetActive(true);
					list.sprite = CharaSelectIcon[index];
				}
				else {
					list.gameObject.SetActive(false);
					list.sprite = NoSelectMenuIcon;
				}
				index++;
			}
		}
		
		// お気に入りマーク
		index = topIndex;
		foreach( Image list in ListIconImage ) {
			// The star shows only for eHoshikuiFavourite, the status that OnClickFavouriteHoshikui
			// toggles.
			if( index < GlobalObject.gHoshikuiKindMax && list.name == "MyFavaridStar" ) {
				while( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
					index++;
					if( index >= GlobalObject.gHoshikuiKindMax ) {
						break;
					}
				}

				if( index >= GlobalObject.gHoshikuiKindMax ) {
					break;
				}
				else if( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite ) {
					list.gameObject.SetActive(true);
				}
				else {
					list.gameObject.SetActive(false);
				}
				index++;
			}
		}
		
		// ほしくい名前表示
		Text[] txts = ButtonListMenu.GetComponentsInChildren<Text>();
		// Text components are fetched each call rather than cached like the images. Unlike the
		// icon, a name is written for every listed entry, owned or not.
		index = topIndex;
		foreach( Text list in txts ) {
			if( index < GlobalObject.gHoshikuiKindMax && list.name == "CharaName" ) {
				while( GlobalObject.gGetHoshikui[index] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
					index++;
					if( index >= GlobalObject.gHoshikuiKindMax ) {
						break;
					}
				}

				if( index >= GlobalObject.gHoshikuiKindMax ) {
					break;
				}
				else {
					list.text = GlobalObject.instance.HoshikuiName[index];
				}
				index++;
			}
		}
		
		// ページ表示
		string strPage = string.Format("{0,2}/{1,2}", ButtonListPage, ButtonListPageMax);
		// {0,2} right-aligns each number to width 2, so page 1 of 3 reads " 1/ 3".
		MenuPageText.text = strPage;
	}
	
	
	public void GoCostumeSelectMenu()
	{
		// Costume counterpart of GoCharacterSelectMenu. It also shows CostumeCastOffButton, and
		// OnClickTakeOffCostume clears the worn costume by setting -1.
		MenuMode = EMenuMode.eMenuModeCostumeSelect;

		CharacterMenu.SetActive(false);
		ButtonListMenu.SetActive(true);
		CharaIntroMenu.SetActive(false);
		
		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(true);
		
		MenuModel.SetActive(false);
		SelectCostumeModel.SetActive(true);

		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(true);
		NextArrow.SetActive(true);

		// コスチューム選択
		MenuTitle.SetText("コスチューム");
		MenuTitle.ActiveButton();
		// Tapping the title goes back to the character list, the reverse of the listener that
		// GoCharacterSelectMenu adds.
		MenuTitle.AddListener(delegate() {
			OnClickGotoCharacterSelectMenu();
		});
		
		// 
		// コスチュームリスト状態表示初期化
		//
		CosInfoCostumeMax = 0;
		// Counts every costume that is not NoExsist, owned or not, and derives the page count with
		// the same ceiling division as the character list.
		for( int i = 0; i < GlobalObject.gCostumeKindMax; i++ ) {
			if( GlobalObject.gGetCostume[i] != (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist ) {
				CosInfoCostumeMax++;
			}
		}

		// リスト構築
		ButtonListPage = 1;
		ButtonListPageMax = ( CosInfoCostumeMax + (ButtonListPageNum-1) ) / ButtonListPageNum;

		// データ更新
		UpdateCostumeSelectMenu();
	}

	// コスチュームリスト描画
	void UpdateCostumeSelectMenu()
	{
		// 表示開始インデックスを求める
		int offset = (ButtonListPage-1)*ButtonListPageNum;
		// Same start-index walk as the character list, run over gGetCostume.
		int index = 0;
		int nowpage = 0;
		while( true ) {
			if( GlobalObject.gGetCostume[index] != (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist ) {
				if( nowpage == offset ) {
					break;
				}
				nowpage++;
			}
			index++;
		}
		
		int topIndex = index;
		
		// Costume rows never show the favourite star, so every MyFavaridStar image is hidden
		// first.
		foreach( Image list in ListIconImage ) {
			if( list.name == "MyFavaridStar" ) {
				list.gameObject.SetActive(false);
				continue;
			}
		}
		
		// ボタンの背景
		foreach( Image list in ListIconImage ) {
			// A slot uses SelectMenuIcon only for eCostumeGetHave. Any other listed status uses
			// NoSelectMenuIcon.
			if( list.name == "wrap" ) {
				if( index >= GlobalObject.gCostumeKindMax ) {
					list.gameObject.SetActive(false);
				}
				else {
					// 探索できていないインデックスを飛ばす
					while( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist ) {
						index++;
						if( index >= GlobalObject.gCostumeKindMax ) {
							break;
						}
					}

					if( index >= GlobalObject.gCostumeKindMax ) {
						list.gameObject.SetActive(false);
					}
					else if( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave ) {
						list.gameObject.SetActive(true);
						list.sprite = SelectMenuIcon;
					}
					else {
						list.gameObject.SetActive(true);
						list.sprite = NoSelectMenuIcon;
					}
				}
				index++;
			}
		}

		// コスチュームのアイコン
		index = topIndex;
		foreach( Image list in ListIconImage ) {
			// Icons appear only for owned costumes. Listed but unowned costumes keep the slot with
			// the icon hidden.
			if( index < GlobalObject.gCostumeKindMax && list.name == "CharaImg" ) {
				while( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist ) {
					index++;
					if( index >= GlobalObject.gCostumeKindMax ) {
						break;
					}
				}

				if( index >= GlobalObject.gCostumeKindMax ) {
					list.gameObject.SetActive(false);
				}
				else if( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave ) {
					list.gameObject.SetActive(true);
					list.sprite = CostumeSelectIcon[index];
				}
				else {
					list.gameObject.SetActive(false);
					list.sprite = NoSelectMenuIcon;
				}
				index++;
			}
		}

		// コスチューム名表示
		Text[] txts = ButtonListMenu.GetComponentsInChildren<Text>();
		index = topIndex;
		foreach( Text list in txts ) {
			if( list.name == "CharaName" ) {
				// Unowned listed costumes get an empty name, whereas the character list names
				// every listed entry.
				if( index < GlobalObject.gCostumeKindMax ) {
				// 探索できていないインデックスを飛ばす
				while( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist ) {
					index++;
					if( index >= GlobalObject.gCostumeKindMax ) {
						break;
					}
				}

					if( index < GlobalObject.gCostumeKindMax ) {
						if( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave ) {
							list.text = GlobalObject.instance.CostumeName[index];
						}
						else {
							list.text = "";
						}
					}
				}
				// index advances for every CharaName text, even once it is past the end of the
				// array.
				index++;
			}
		}

		// ページ表示
		string strPage = string.Format("{0,2}/{1,2}", ButtonListPage, ButtonListPageMax);
		MenuPageText.text = strPage;
	}

	// ほしくい紹介へ遷移
	public void GoCharacterIntoroduction(int no)
	{
		// Opens the introduction for slot no (0..7) of the current page. It converts the slot to a
		// gGetHoshikui index with the same walk as the list, using offset (page-1)*8+no: page 2,
		// slot 3 targets the twelfth listed character (offset 11).
		MenuMode = EMenuMode.eMenuModeCharacterIntoroduce;
		
		CharacterMenu.SetActive(false);
		ButtonListMenu.SetActive(false);
		CharaIntroMenu.SetActive(true);
		
		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);
		
		MenuModel.SetActive(false);
		SelectCostumeModel.SetActive(true);

		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(true);
		NextArrow.SetActive(true);

		// キャラ選択	
		MenuTitle.SetText("キャラクター選択");
		// As on the list screen, the title switches to the costume list.
		MenuTitle.ActiveButton();
		MenuTitle.AddListener(delegate() {
			OnClickGotoCostumeSelectMenu();
		});

		// インデックス決定
		int offset = (ButtonListPage - 1)*ButtonListPageNum + no;
		int index = 0;
		int nowpage = 0;
		while( true ) {
			if( GlobalObject.gGetHoshikui[index] != (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
				if( nowpage == offset ) {
					break;
				}
				nowpage++;
			}
			index++;
		}
		
		UpdateCharacterIntoroduction(index);
	}
	
	/// <summary>
	/// Fills the introduction page for gGetHoshikui index no and stores no in selectHoshikui for
	/// the arrow, bring and favourite handlers.
	/// </summary>
	private void UpdateCharacterIntoroduction(int no)
	{
		// インデックス決定
		int idx = 0;
		// idx counts unlisted entries before no, so no-idx is the entry's zero-based position
		// among listed characters. With statuses [Exsist, NoExsist, Exsist, Purchase] and no = 3,
		// idx is 1 and the counter reads " 3/ 3". CharInfoCharMax comes from the last
		// GoCharacterSelectMenu call.
		for( int i = 0; i < no; i++ ) {
			if( GlobalObject.gGetHoshikui[i] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist ) {
				idx++;
			}
		}

		selectHoshikui = no;
		CharInfoPageText.text = string.Format("{0,2}/{1,2}", (no-idx)+1, CharInfoCharMax);				
		CharInfoNameText.text = GlobalObject.instance.HoshikuiName[no];
		Image[] imgs = CharaIntroMenu.GetComponentsInChildren<Image>();

		// Owned or favourite: the action button shows, the Chara image gets SelectMenuIcon, and
		// the character art fills Dummy_Chara and BackGround.
		if( GlobalObject.gGetHoshikui[no] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist || GlobalObject.gGetHoshikui[no] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite ) {
			CharaIntroMenuButton.SetActive(true);
			// 背景画像
			foreach( Image img in imgs ) {
				if( img.name == "Chara" ) {
					img.sprite = SelectMenuIcon;	
				}
				if( img.name == "Dummy_Chara" || img.name == "BackGround" ) {
					img.sprite = CharaSelectIcon[no];	
					// Alpha 1 restores art that an earlier unowned entry made transparent. The
					// unowned branch sets alpha 0 and keeps the objects active.
					Color col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
					img.color = col;
				}
			}
			// 説明
			string[] txt = GlobalObject.instance.HoshikuiDesc[no].Split(' ');
			// Each space-separated word of the description goes on its own line. "a b" becomes two
			// lines, each ending in a newline.
			CharInfoDescText.text = "";
			foreach( string work in txt ) {
				CharInfoDescText.text += work + '\n';
			}
		}
		else {
			CharaIntroMenuButton.SetActive(false);
			// 背景画像
			foreach( Image img in imgs ) {
				if( img.name == "Chara" ) {
					img.sprite = NoSelectMenuIcon;	
				}
				if( img.name == "Dummy_Chara" || img.name == "BackGround" ) {
					Color col = new Color(1.0f, 1.0f, 1.0f, 0.0f);
					img.color = col;
				}
			}
			// A character sold in the shop gets a pointer to the shop in place of unlock
			// conditions.
			if( GlobalObject.gGetHoshikui[no] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase ) {
				CharInfoDescText.text = string.Format("今はショップにいるぞ、迎えに行ってあげよう！");			
			}
			else {
				CharInfoDescText.text = string.Format("・条件\n？？？？？");			
				// 現時点での一度のプレイで解放されるコンディションに合致した場合
				int area = 1;
				// Each HoshikuiGetConditions1 entry belongs to one area, the first to area 1, and
				// holds a 1-based character number, hence condition-1 == no. With Conditions1 =
				// {3, 5} and no = 4, the second entry matches and the text names area 2.
				// Conditions2 is checked afterwards, so a match there replaces the text. With no
				// match the unknown-condition text stays.
				foreach( int condition in GlobalObject.instance.HoshikuiGetConditions1 ) {
					if ( (condition - 1) == no ) {
						CharInfoDescText.text = string.Format("・条件\nエリア{0}のステージを４つクリアしてみよう", area);
						break;
					}					
					area++;
				}
				area = 1;
				foreach( int condition in GlobalObject.instance.HoshikuiGetConditions2 ) {
					if ( (condition - 1) == no ) {
						CharInfoDescText.text = string.Format("・条件\nエリア{0}のステージを6つクリアーすると……", area);
						break;
					}					
					area++;
				}
			}
		}
	}
	
	public void GoItemMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeItemMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Item tab. It resets the panels like the other tabs and rebuilds the inventory list.
		// ExecuteItemUsing calls it again to refresh the list after an item is used.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(true);
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		// Disabled here because it is the current tab, whatever the item count.
		ItemButton.interactable = false;

		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(true);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(true);

		// タイトル表示
		MenuTitle.SetText("アイテム");
		MenuTitle.ActiveNormal();

		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		foreach( GameObject go in obj ) {
			Destroy(go);
		}
		
		// スクロール削除
		GameObject[] scrolls = GameObject.FindGameObjectsWithTag("ScrollPanel");
		foreach( GameObject go in scrolls ) {
			Destroy(go);
		}
		
		// アイテムリスト
		GlobalObject.SortItemInventory();
		
		// Slots hold 1-based item IDs and 0 for empty. ID 2 reads ItemSelectIcon[1], ItemName[1]
		// and ItemDesc[1]. Each button receives the slot index, not the ID, so the list must be
		// rebuilt whenever the inventory order changes.
		for( int i = 0; i < GlobalObject.gItemInventoryMax; i++ ) {
			// 空欄はスルー
			if( GlobalObject.gItemInventory[i] == 0 ) {
				continue;
			}
			// リストの追加
			RectTransform node = Instantiate(ScollItemNode);
			node.SetParent(MenuContent, false);

			RectTransform[] list = node.GetComponentsInChildren<RectTransform>();
			foreach( RectTransform item in list ) {
				if( item.gameObject.name == "Event" || item.gameObject.name =="Area" || item.gameObject.name =="Shop" || item.gameObject.name == "Shop_Costume" ) {
					item.gameObject.SetActive(false);
				}
				else if( item.gameObject.name == "Item" ) {
					item.gameObject.SetActive(true);
				}
			}

			// アイテム画像の表示
			Image[] img = node.GetComponentsInChildren<Image>();
			foreach( Image item in img ) {
				if( item.gameObject.name == "ItemImage" ) {
					item.sprite = ItemSelectIcon[GlobalObject.gItemInventory[i]-1];
				}
			}
			
			// アイテム名・説明
			Text[] txt = node.GetComponentsInChildren<Text>();
			foreach( Text item in txt ) {
				if( item.gameObject.name == "ItemName" ) {
					item.text = GlobalObject.instance.ItemName[GlobalObject.gItemInventory[i]-1];
				}
				if( item.gameObject.name == "Commentary" ) {
					item.text = GlobalObject.instance.ItemDesc[GlobalObject.gItemInventory[i]-1];
				}
			}			

			// ボタンイベント追加
			int stage = i;
			// stage is a per-iteration copy of the slot index, for the reason given in the area
			// list.
			Button btn = node.GetComponentInChildren<Button>();
			btn.onClick.AddListener(delegate() {
				ConfirmItemUsing(stage);
			});
		}
		
		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstItem) == 0 && GlobalObject.GetItemCount() > 0 ) {
			// The tutorial appears only when there is something to use. Otherwise its flag stays 0
			// and it can appear on a later visit.
			TutorialFirstItemInst = Instantiate(TutorialFirstItem);
			TutorialFirstItemInst.SetParent(CanvasRoot, false);
			TutorialFirstItemInst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstItem, 1);
		}
	}

	// アイテムの使用確認
	public void ConfirmItemUsing(int n)
	{
		// Opens the shared yes/no popup for inventory slot n. OK passes n and CANCEL passes -1 to
		// ExecuteItemUsing, which removes both listeners so the next popup does not fire an
		// earlier choice as well.
		SoundManager.instance.PlaySE(0);
		Debug.Log("Item using " + n.ToString());
		
		PopupWindowMenu.SetActive(true);
		PurchaseCostumeWindowMenu.SetActive(false);
		PopupWinButtonOK.onClick.AddListener(delegate() {
			ExecuteItemUsing(n);
		});
		PopupWinButtonCANCEL.onClick.AddListener(delegate() {
			ExecuteItemUsing(-1);
		});
		// The message names the item in slot n, looked up by its 1-based ID minus 1.
		PopupWinMessage.text = "「" + GlobalObject.instance.ItemName[GlobalObject.gItemInventory[n] - 1] + "」を使用します";
	}
	
	// アイテム使用後
	public void ExecuteItemUsing(int n)
	{
		// -1 marks a cancel and gets SE 2. A slot number gets SE 0.
		if( n == -1 ) {
			SoundManager.instance.PlaySE(2);
		}
		else {
			SoundManager.instance.PlaySE(0);
		}
		
		Debug.Log("Item use ID " + n.ToString());
		PopupWinButtonOK.onClick.RemoveAllListeners();
		PopupWinButtonCANCEL.onClick.RemoveAllListeners();
		
		
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		// Nothing is used on cancel, and nothing happens if the slot already holds 0.
		if( n != -1 && GlobalObject.gItemInventory[n] != 0 ) {
			// アイテムの効果
			int kind = GlobalObject.gItemInventory[n];
			// A bottle raises gStaminaMax by its ItemPower and then adds the same amount of
			// stamina if the player is below the new maximum. With max 10, stamina 10 and power 3,
			// the max becomes 13 and GainStamina(3) follows.
			if( kind == GlobalObject.instance.ItemBottleID ) {
				GlobalObject.gStaminaMax += GlobalObject.instance.ItemPower[kind-1];
				if( GlobalObject.gStamina < GlobalObject.gStaminaMax )
				{
					GlobalObject.GainStamina(GlobalObject.instance.ItemPower[kind-1]);
				}
			}
			else if( kind == GlobalObject.instance.ItemAdRemoveID ) {
				// The ad-removal item only sets eGameFlagAdvertiseRemove.
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagAdvertiseRemove, 1);
			}
			else {
				Debug.Log("Item use KIND " + kind.ToString());
				// Any other item adds its ItemPower to stamina.
				GlobalObject.GainStamina(GlobalObject.instance.ItemPower[kind-1]);
			}
			// アイテムの使用
			GlobalObject.gItemInventory[n] = 0;
		}
		
		// 更新
		GoItemMenu();
	}

	public void GoOptionMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeOptionMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Options tab: the usual reset with OptionMenu shown. The gift entry is then switched on
		// if a clear present is pending.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(true);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = false;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("その他");
		MenuTitle.ActiveNormal();

		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		foreach( GameObject go in obj ) {
			Destroy(go);
		}
		
		// プレゼントチェック
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent1) > 0 || GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent2) > 0) {
			// This method never hides the entry. It only turns it on once either present flag is
			// above 0.
			PresentMenuButton.gameObject.SetActive(true);
		}

	}


	// ショップメニュー
	public void GoShopMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeShopMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Shop hub. Unlike the other tabs, it and the three shop screens leave an open common
		// window in place, so a purchase result message stays on screen across shop switches.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(true);
		ButtonListMenu.SetActive(false);
		CharaIntroMenu.SetActive(false);

		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(true);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = false;
		CostumeCastOffButton.gameObject.SetActive(false);
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("ショップ");
		MenuTitle.ActiveNormal();
		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		foreach( GameObject go in obj ) {
			Destroy(go);
		}
		
		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop) == 0 ) {
			// eGameFlagFirstShop is shared by the hub and the three shops, so the tutorial appears
			// on whichever of them opens first.
			TutorialFirstShopInst = Instantiate(TutorialFirstShop);
			TutorialFirstShopInst.SetParent(CanvasRoot, false);
			TutorialFirstShopInst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop, 1);
		}
	}
	
	// ほしくいショップを開く
	public void GoCharacterShop()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeShopCharacter;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Character shop. It reuses the ItemMenu scroll area as the product list and rebuilds it
		// through UpdateShopHoshikui.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		CharaIntroMenu.SetActive(false);

		ButtonListMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(true);
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);

		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(true);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(true);

		// タイトル表示
		MenuTitle.SetText("ショップ：ホシクイ");
		MenuTitle.ActiveButton();
		// Tapping the title cycles through the shops: character to item, item to costume, costume
		// back to character. Each shop screen registers the next.
		MenuTitle.AddListener(delegate() {
			OnClickGotoItemShopMenu();
		});
		// ショップ更新
		UpdateShopHoshikui();
		
		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop) == 0 ) {
			TutorialFirstShopInst = Instantiate(TutorialFirstShop);
			TutorialFirstShopInst.SetParent(CanvasRoot, false);
			TutorialFirstShopInst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop, 1);
		}
	}

	/**
	 * ほしくいショップ画面を更新する
	 */
	public void UpdateShopHoshikui()
	{
		// スクロール削除
		GameObject[] scrolls = GameObject.FindGameObjectsWithTag("ScrollPanel");
		foreach( GameObject go in scrolls ) {
			Destroy(go);
		}
		
		// Only characters with status eHoshikuiGetPurchase are for sale. Each row shows the star
		// price HoshikuiPrice1 and the yen price HoshikuiPrice2, and opens ConfirmHoshikuiBuying
		// with the character index.
		for( int i = 0; i < GlobalObject.gHoshikuiKindMax; i++ ) {
			if( GlobalObject.gGetHoshikui[i] != (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetPurchase ) {
				continue;
			}
			// リストの追加
			RectTransform node = Instantiate(ScollItemNode);
			node.SetParent(MenuContent, false);

			RectTransform[] list = node.GetComponentsInChildren<RectTransform>();
			foreach( RectTransform item in list ) {
				// Character rows use the Shop_Costume layout of the row prefab, the same layout as
				// the costume shop.
				if( item.gameObject.name == "Event" || item.gameObject.name == "Area" || item.gameObject.name == "Item" || item.gameObject.name =="Shop" ) {
					item.gameObject.SetActive(false);
				}
				else if( item.gameObject.name == "Shop_Costume" ) {
					item.gameObject.SetActive(true);
				}
			}

			// 商品の表示
			Image[] img = node.GetComponentsInChildren<Image>();
			foreach( Image item in img ) {
				if( item.gameObject.name == "Shop_Costume_Image" ) {
					item.sprite = CharaSelectIcon[i];
				}
			}
			
			// アイテムの名前と値段
			Text[] txt = node.GetComponentsInChildren<Text>();
			foreach( Text item in txt ) {
				if( item.gameObject.name == "Shop_Costume_Name" ) {
					item.text = GlobalObject.instance.HoshikuiName[i];
				}
				if( item.gameObject.name == "Shop_Costume_Star" ) {
					item.text = GlobalObject.instance.HoshikuiPrice1[i].ToString();
				}
				if( item.gameObject.name == "Shop_Costume_Money" ) {
					item.text = GlobalObject.instance.HoshikuiPrice2[i].ToString() + "円";
				}
			}			

			// ボタンイベント追加
			int hoshikui = i;
			Button btn = node.GetComponentInChildren<Button>();
			btn.onClick.AddListener(delegate() {
				ConfirmHoshikuiBuying(hoshikui);
			});
		}
	}
	
	// アイテムショップを開く
	public void GoItemShop()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeShopItem;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Item shop. It also hides PurchaseWindowMenu, the window that ConfirmItemBuying opens.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(true);
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		PurchaseWindowMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);

		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(true);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(true);

		// タイトル表示
		MenuTitle.SetText("ショップ：アイテム");
		MenuTitle.ActiveButton();
		MenuTitle.AddListener(delegate() {
			OnClickGotoCostumeShopMenu();
		});
		
		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		foreach( GameObject go in obj ) {
			Destroy(go);
		}
		
		// ショップ更新
		UpdateShopItem();
		
		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop) == 0 ) {
			TutorialFirstShopInst = Instantiate(TutorialFirstShop);
			TutorialFirstShopInst.SetParent(CanvasRoot, false);
			TutorialFirstShopInst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop, 1);
		}
	}

	/**
	 * アイテムショップ画面を更新する
	 */
	public void UpdateShopItem()
	{
		// スクロール削除
		GameObject[] scrolls = GameObject.FindGameObjectsWithTag("ScrollPanel");
		foreach( GameObject go in scrolls ) {
			Destroy(go);
		}
		
		// 容量追加数チェック
		int stamina = GlobalObject.GainStaminaMax();
		// stamina projects the maximum after every held bottle is used, counting each as +3. ad
		// counts held ad-removal items. Both values decide which products are disabled below.
		int ad = 0;
		for( int i = 0; i < GlobalObject.gItemInventoryMax; i++ ) {
			if( GlobalObject.gItemInventory[i] == GlobalObject.instance.ItemBottleID ) {
				stamina += 3;
			}
			if( GlobalObject.gItemInventory[i] == GlobalObject.instance.ItemAdRemoveID ) {
				ad++;
			}
		}
		
		// Products are item IDs 1..ItemAdRemoveID, which are array indices 0..ItemAdRemoveID-1. A
		// price of 0 means the item is not sold.
		for( int i = 0; i < GlobalObject.instance.ItemAdRemoveID; i++ ) {
			// 販売していないものは除く
			if( GlobalObject.instance.ItemPrice[i] == 0 ) {
				continue;
			}
			// リストの追加
			RectTransform node = Instantiate(ScollItemNode);
			node.SetParent(MenuContent, false);

			RectTransform[] list = node.GetComponentsInChildren<RectTransform>();
			foreach( RectTransform item in list ) {
				if( item.gameObject.name == "Event" || item.gameObject.name == "Area" || item.gameObject.name == "Item" || item.gameObject.name == "Shop_Costume" ) {
					item.gameObject.SetActive(false);
				}
				else if( item.gameObject.name == "Shop" ) {
					item.gameObject.SetActive(true);
				}
			}

			// 商品の表示
			Image[] img = node.GetComponentsInChildren<Image>();
			foreach( Image item in img ) {
				if( item.gameObject.name == "ShopItemImage" ) {
					item.sprite = ItemSelectIcon[i];
				}
			}
			
			// アイテムの名前と値段
			Text[] txt = node.GetComponentsInChildren<Text>();
			foreach( Text item in txt ) {
				if( item.gameObject.name == "ShopItemName" ) {
					item.text = GlobalObject.instance.ItemName[i];
				}
				if( item.gameObject.name == "ShopItemCommentary" ) {
					item.text = GlobalObject.instance.ItemDesc[i];
				}
				if( item.gameObject.name == "Money" ) {
					item.text = GlobalObject.instance.ItemPrice[i].ToString() + "円";
				}
			}			

			// 使えないアイテムは押せないようにする
			if( (i == GlobalObject.instance.ItemBottleID-1 && stamina > 996) || (i == GlobalObject.instance.ItemAdRemoveID-1 && (ad > 0 || GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagAdvertiseRemove) != 0) )  ) {
				// Bottles are disabled once the projected maximum passes 996. A current max of 990
				// with two held bottles gives 996 and stays buyable; three bottles give 999 and
				// disable the button. Ad removal is disabled if one is held or the flag is already
				// set. The listener is still added, but a non-interactable Button does not invoke
				// it.
				Button btn2 = node.GetComponentInChildren<Button>();
				if( btn2 ) {
					btn2.interactable = false;
				}
			}

			
			// ボタンイベント追加
			int itemNo = i;
			// itemNo is the 0-based item index. ConfirmItemBuying adds 1 when storing it.
			Button btn = node.GetComponentInChildren<Button>();
			btn.onClick.AddListener(delegate() {
				ConfirmItemBuying(itemNo);
			});
		}
	}

	/**
	 * コスチューム
	 */
	public void GoCostumeShop()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeShopCostume;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Costume shop, set up like the other shop screens, with its product list rebuilt by
		// UpdateShopCostume.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(true);
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);

		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(true);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(true);

		// タイトル表示
		MenuTitle.SetText("ショップ：コスチューム");
		MenuTitle.ActiveButton();
		MenuTitle.AddListener(delegate() {
			OnClickGotoCharacterShopMenu();
		});
		
		// ショップ更新
		UpdateShopCostume();

		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop) == 0 ) {
			TutorialFirstShopInst = Instantiate(TutorialFirstShop);
			TutorialFirstShopInst.SetParent(CanvasRoot, false);
			TutorialFirstShopInst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstShop, 1);
		}
	}
	
	/**
	 * コスチュームショップ画面を更新する
	 */
	public void UpdateShopCostume()
	{
		// スクロール削除
		GameObject[] scrolls = GameObject.FindGameObjectsWithTag("ScrollPanel");
		foreach( GameObject go in scrolls ) {
			Destroy(go);
		}
		
		// Only suits with status eCostumeSuitGetPurchase are listed. CostumeSuitPrice1 is the star
		// price and CostumeSuitPrice2 the yen price, the same fields ConfirmCostumeBuying shows.
		for( int i = 0; i < GlobalObject.gCostumeSuitKindMax; i++ ) {
			if( GlobalObject.gGetCostumeSuit[i] != (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetPurchase ) {
				continue;
			}
			// リストの追加
			RectTransform node = Instantiate(ScollItemNode);
			node.SetParent(MenuContent, false);

			RectTransform[] list = node.GetComponentsInChildren<RectTransform>();
			foreach( RectTransform item in list ) {
				if( item.gameObject.name == "Event" || item.gameObject.name == "Area" || item.gameObject.name == "Item" || item.gameObject.name =="Shop" ) {
					item.gameObject.SetActive(false);
				}
				else if( item.gameObject.name == "Shop_Costume" ) {
					item.gameObject.SetActive(true);
				}
			}

			// 商品の表示
			Image[] img = node.GetComponentsInChildren<Image>();
			foreach( Image item in img ) {
				if( item.gameObject.name == "Shop_Costume_Image" ) {
					item.sprite = CostumeSuitSelectIcon[i];
				}
			}
			
			// アイテムの名前と値段
			Text[] txt = node.GetComponentsInChildren<Text>();
			foreach( Text item in txt ) {
				if( item.gameObject.name == "Shop_Costume_Name" ) {
					item.text = GlobalObject.instance.CostumeSuitName[i];
				}
				if( item.gameObject.name == "Shop_Costume_Star" ) {
					item.text = GlobalObject.instance.CostumeSuitPrice1[i].ToString();
				}
				if( item.gameObject.name == "Shop_Costume_Money" ) {
					item.text = GlobalObject.instance.CostumeSuitPrice2[i].ToString() + "円";
				}
			}			

			// ボタンイベント追加
			int item2 = i;
			Button btn = node.GetComponentInChildren<Button>();
			btn.onClick.AddListener(delegate() {
				ConfirmCostumeBuying(item2);
			});
		}
	}
	
	
	/// <summary>
	/// First step of buying character n. It fills PurchaseCostumeWindowMenu with the stars held,
	/// the star price and the difference, then wires the window's Yes and No buttons to
	/// ConfirmHoshikuiBuying2.
	/// </summary>
	public void ConfirmHoshikuiBuying(int n)
	{
		SoundManager.instance.PlaySE(0);
		
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(true);
		
		Text[] txts = PurchaseCostumeWindowMenu.GetComponentsInChildren<Text>();

		// dif is the stars left after paying. 30 held against a price of 50 gives -20, shown as 20
		// in red with Yes disabled. 80 held gives 30 in white, and the cost is set to 50.
		int dif = GlobalObject.gGetHoshiNumberTotal - GlobalObject.instance.HoshikuiPrice1[n];
		bool isMoney = true;

		// The cost stays 0 unless the stars cover the price, and it is set only when the window
		// has a ShopCosPopupRemainingStarValue text. ExecuteHoshikuiBuying subtracts whatever is
		// stored.
		HoshikuiHoshiCost = 0;
		PurchasingItemName = GlobalObject.instance.HoshikuiName[n];
		// The 1-based character number is zero-padded to three digits, so n = 4 gives 005.
		// gPurchaseID is stored on GlobalObject, and nothing in this class reads it.
		GlobalObject.gPurchaseID = string.Format("hk_jpn_character_{0:D3}_jalveren_hoshikui", n+1);
		
		// The costume footer line is hidden for characters. ConfirmCostumeBuying shows it when a
		// suit has a third part.
		shopCostumeSuitFooter.gameObject.SetActive(false);
		foreach( Text txt in txts ) {
			if( txt.gameObject.name == "ShopCosPopupHaveStarValue" ) {
				txt.text = GlobalObject.gGetHoshiNumberTotal.ToString();
			}
			if( txt.gameObject.name == "ShopCosPopupNecessaryStarValue" ) {
				txt.text = GlobalObject.instance.HoshikuiPrice1[n].ToString();
			}
			if( txt.gameObject.name == "ShopCosPopupRemainingStarValue" ) {
				if( dif < 0 ) {
					txt.color = Color.red;
					dif *= -1;
					isMoney = false;
				}
				else {
					txt.color = Color.white;
					HoshikuiHoshiCost = GlobalObject.instance.HoshikuiPrice1[n];
				}
				txt.text = dif.ToString();
			}
			if( txt.gameObject.name == "ShopCosPopupMoney" ) {
				txt.text = GlobalObject.instance.HoshikuiPrice2[n].ToString() + "円で買う";
			}
			if( txt.gameObject.name == "ShopCosPopupProductText" ) {				
				txt.text = GlobalObject.instance.HoshikuiName[n];
			}
		}
		
		// ポップアップウィンドウ用
		Button[] btns = PurchaseCostumeWindowMenu.GetComponentsInChildren<Button>();
		foreach( Button btn in btns ) {
			if( btn.name == "ShopCosPopupYesButton" ) {
				// Yes gets a listener only when the stars cover the price. ConfirmHoshikuiBuying2
				// removes the listeners from both buttons, so they do not pile up over several
				// purchases.
				if( !isMoney ) {
					btn.interactable = false;
				}
				else {
					btn.interactable = true;
					btn.onClick.AddListener(delegate() {
						ConfirmHoshikuiBuying2(n);
					});
				}
			}
			if( btn.name == "ShopCosPopupNoButton" ) {
				btn.onClick.AddListener(delegate() {
					ConfirmHoshikuiBuying2(-1);
				});
			}
		}

		Image[] imgs = PurchaseCostumeWindowMenu.GetComponentsInChildren<Image>();
		foreach( Image img in imgs ) {
			if( img.name == "ShopCosPopupProductImg" ) {
				img.sprite = CharaSelectIcon[n];
			}
		}
	}

	// 購入確認(ほしくい)
	public void ConfirmHoshikuiBuying2(int n)
	{
		// Second step. It removes the Yes/No listeners; for a confirmed n it opens the generic
		// OK/CANCEL popup wired to ExecuteHoshikuiBuying, and for -1 it just closes the window.
		Button[] btns = PurchaseCostumeWindowMenu.GetComponentsInChildren<Button>();
		if( n != -1 ) {
			SoundManager.instance.PlaySE(0);
		}
		else {
			SoundManager.instance.PlaySE(2);
		}
		foreach( Button btn in btns ) {
			if( btn.name == "ShopCosPopupYesButton" || btn.name == "ShopCosPopupNoButton") {
				btn.onClick.RemoveAllListeners();
			}
		}

		if( n == -1 )  {
			PurchaseCostumeWindowMenu.SetActive(false);
			return;
		}
		
		// チェック
		PurchaseCostumeWindowMenu.SetActive(false);
		PopupWindowMenu.SetActive(true);
		PopupWinButtonOK.onClick.AddListener(delegate() {
			ExecuteHoshikuiBuying(n);
		});
		PopupWinButtonCANCEL.onClick.AddListener(delegate() {
			ExecuteHoshikuiBuying(-1);
		});
		PopupWinMessage.text = "「" + GlobalObject.instance.HoshikuiName[n] + "」を購入します";
	}
	
	// ほしくいを購入する
	public void ExecuteHoshikuiBuying(int n)
	{
		if( n == -1 ) {
			SoundManager.instance.PlaySE(2);
		}
		else {
			SoundManager.instance.PlaySE(0);
		}
		PopupWinButtonOK.onClick.RemoveAllListeners();
		PopupWinButtonCANCEL.onClick.RemoveAllListeners();
		
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		
		// 解放して★を減らす
		if( n >= 0 ) {
			// The character becomes owned, and the stored star cost is subtracted.
			GlobalObject.gGetHoshikui[n] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;			
			// ★を減する
			GlobalObject.gGetHoshiNumberTotal -= HoshikuiHoshiCost;

			// プレイスタイル表示
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter) == 0 ) {
				// Update watches for value 1 to show the first-character tutorial, and sets the
				// flag to 2 when that tutorial starts.
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter, 1);
			}

			GlobalObject.SaveGameData();
		}
		
		// 変更を反映
		GoCharacterShop();
	}
	
	
	/// <summary>
	/// Opens PurchaseWindowMenu for 0-based item index n. Only the cancel button is wired here, to
	/// ExecuteItemBuying(-1). gPurchaseID is chosen by item kind: bottles and ordinary items embed
	/// ItemPower[n] zero-padded to three digits, and ad removal uses a fixed ID.
	/// </summary>
	public void ConfirmItemBuying(int n)
	{
		SoundManager.instance.PlaySE(0);
		
		// チェック
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		PurchaseWindowMenu.SetActive(true);
		PerchaseWinButtonCANCEL.onClick.AddListener(delegate() {
			ExecuteItemBuying(-1);
		});
		PerchaseWinMessage.text = "「" + GlobalObject.instance.ItemName[n] + "」を購入します";

		PurchasingItemName = GlobalObject.instance.ItemName[n];

		// ゲーム内商品IDを変更
		if( n == ( GlobalObject.instance.ItemBottleID - 1 ) ) {
			// With an ItemPower of 5, the ID carries 005.
			GlobalObject.gPurchaseID = string.Format("hk_jpn_bottling_{0:D3}_jalveren_hoshikui", GlobalObject.instance.ItemPower[n]);
		}
		else if( n == ( GlobalObject.instance.ItemAdRemoveID - 1 ) ) {
			GlobalObject.gPurchaseID = "hk_jpn_adremove_001_jalveren_hoshikui";
		}
		else {
			GlobalObject.gPurchaseID = string.Format("hk_jpn_starcandy_{0:D3}_jalveren_hoshikui", GlobalObject.instance.ItemPower[n]);
		}
	}

	// アイテムを購入する
	public void ExecuteItemBuying(int n)
	{
		if( n == -1 ) {
			SoundManager.instance.PlaySE(2);
		}
		else {
			SoundManager.instance.PlaySE(0);
		}
		// Removes the cancel listener so that reopening the window adds only one.
		PerchaseWinButtonCANCEL.onClick.RemoveAllListeners();
		
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		PurchaseWindowMenu.SetActive(false);
		
		// アイテムを獲得する
		for( int i=0; i < GlobalObject.gItemInventoryMax; i++ ) {
			// Writes n+1, the 1-based item ID, into the first empty slot. The cancel value -1
			// writes 0, which leaves the slot empty. When every slot is full, nothing is added.
			if( GlobalObject.gItemInventory[i] == 0 ) {
				GlobalObject.gItemInventory[i] = n + 1;
				break;
			}
		}
		
		// 変更を反映
		GoItemShop();
		
	}

	public void ConfirmCostumeBuying(int n)
	{
		SoundManager.instance.PlaySE(0);
		
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(true);
		
		Text[] txts = PurchaseCostumeWindowMenu.GetComponentsInChildren<Text>();
		// Same affordability rules as ConfirmHoshikuiBuying, applied to CostumeSuitPrice1 and
		// CostumeHoshiCost.
		int diff = GlobalObject.gGetHoshiNumberTotal - GlobalObject.instance.CostumeSuitPrice1[n];
		bool isMoney = true;
		
		CostumeHoshiCost = 0;
		// The 1-based suit number is zero-padded to three digits.
		GlobalObject.gPurchaseID = string.Format("hk_jpn_costume_{0:D3}_jalveren_hoshikui", n+1);
		PurchasingItemName = GlobalObject.instance.CostumeSuitName[n];
		foreach( Text txt in txts ) {
			if( txt.gameObject.name == "ShopCosPopupHaveStarValue" ) {
				txt.text = GlobalObject.gGetHoshiNumberTotal.ToString();
			}
			if( txt.gameObject.name == "ShopCosPopupNecessaryStarValue" ) {
				txt.text = GlobalObject.instance.CostumeSuitPrice1[n].ToString();
			}
			if( txt.gameObject.name == "ShopCosPopupRemainingStarValue" ) {
				if( diff < 0 ) {
					txt.color = Color.red;
					diff *= -1;
					isMoney = false;
				}
				else {
					txt.color = Color.white;
					CostumeHoshiCost = GlobalObject.instance.CostumeSuitPrice1[n];
				}
				txt.text = diff.ToString();
			}
			if( txt.gameObject.name == "ShopCosPopupMoney" ) {
				txt.text = GlobalObject.instance.CostumeSuitPrice2[n].ToString() + "円で買う";
			}
			if( txt.gameObject.name == "ShopCosPopupProductText" ) {
				
				// A suit lists up to three costume IDs: head, body and feet. -1 marks an absent
				// part, and an absent third part hides the footer line.
				int[] part = new int[3];
				part[0] = GlobalObject.instance.CostumeSuitItem1[n];	// 頭
				part[1] = GlobalObject.instance.CostumeSuitItem2[n];	// 胴
				part[2] = GlobalObject.instance.CostumeSuitItem3[n];	// 足
				// 足が存在しない場合は非表示
				if( part[2] == -1 ) {
					shopCostumeSuitFooter.gameObject.SetActive(false);
				}
				else {
					shopCostumeSuitFooter.gameObject.SetActive(true);
				}
				
				string[] costumeName = new string[3];
				// Parts start as empty strings, so absent or unmatched parts show as blank lines.
				for( int i = 0; i < costumeName.Length; i++ ) {
					costumeName[i] = "";
				}
				
				for( int p = 0; p < part.Length; p++ ) {
					if( part[p] == -1 ) {
						continue;
					}
					// Each part ID is searched for in CostumeID to find the index into
					// CostumeName. An ID not found leaves that line blank, so a suit with feet -1
					// shows two names and an empty third line.
					for( int i = 0; i < GlobalObject.instance.CostumeID.Length; i++ ) {
						if( GlobalObject.instance.CostumeID[i] == part[p] ) {
							costumeName[p] = GlobalObject.instance.CostumeName[i];
							break;
						}
					}
				}
				
				txt.text = costumeName[0] + "\n" + costumeName[1] + "\n" + costumeName[2];
			}
		}
		
		// ポップアップウィンドウ用
		Button[] btns = PurchaseCostumeWindowMenu.GetComponentsInChildren<Button>();
		foreach( Button btn in btns ) {
			if( btn.name == "ShopCosPopupYesButton" ) {
				if( !isMoney ) {
					btn.interactable = false;
				}
				else {
					btn.interactable = true;
					btn.onClick.AddListener(delegate() {
						ConfirmCostumeBuying2(n);
					});
				}
			}
			if( btn.name == "ShopCosPopupNoButton" ) {
				btn.onClick.AddListener(delegate() {
					ConfirmCostumeBuying2(-1);
				});
			}
		}
		
		Image[] imgs = PurchaseCostumeWindowMenu.GetComponentsInChildren<Image>();
		foreach( Image img in imgs ) {
			if( img.name == "ShopCosPopupProductImg" ) {
				img.sprite = CostumeSuitSelectIcon[n];
			}
		}
	}

	/// <summary>
	/// Suit counterpart of ConfirmHoshikuiBuying2. It clears the Yes/No listeners and, when n is
	/// confirmed, opens the OK/CANCEL popup for ExecuteCostumeBuying.
	/// </summary>
	public void ConfirmCostumeBuying2(int n)
	{
		Button[] btns = PurchaseCostumeWindowMenu.GetComponentsInChildren<Button>();
		if( n != -1 ) {
			SoundManager.instance.PlaySE(0);
		}
		else {
			SoundManager.instance.PlaySE(2);
		}
		foreach( Button btn in btns ) {
			if( btn.name == "ShopCosPopupYesButton" || btn.name == "ShopCosPopupNoButton") {
				btn.onClick.RemoveAllListeners();
			}
		}

		if( n == -1 )  {
			PurchaseCostumeWindowMenu.SetActive(false);
			return;
		}
		
		// チェック
		PurchaseCostumeWindowMenu.SetActive(false);
		PopupWindowMenu.SetActive(true);
		PopupWinButtonOK.onClick.AddListener(delegate() {
			ExecuteCostumeBuying(n);
		});
		PopupWinButtonCANCEL.onClick.AddListener(delegate() {
			ExecuteCostumeBuying(-1);
		});
		PopupWinMessage.text = "「" + GlobalObject.instance.CostumeSuitName[n] + "」を購入します";
	}
	
	// コスチュームを購入する
	public void ExecuteCostumeBuying(int n)
	{
		if( n == -1 ) {
			SoundManager.instance.PlaySE(2);
		}
		else {
			SoundManager.instance.PlaySE(0);
		}
		PopupWinButtonOK.onClick.RemoveAllListeners();
		PopupWinButtonCANCEL.onClick.RemoveAllListeners();
		
		PopupWindowMenu.SetActive(false);
		PurchaseCostumeWindowMenu.SetActive(false);
		
		// 有効化
		if( n >= 0 ) {
			// Marks the suit owned, calls GlobalObject.GetCostumeSuit with n and eCostumeGetHave,
			// then subtracts CostumeHoshiCost, which stays 0 when the stars were short.
			GlobalObject.gGetCostumeSuit[n] = (int)GlobalObject.ECostumeSuitGetStasus.eCostumeSuitGetHave;
			// コスチュームを獲得させる
			GlobalObject.GetCostumeSuit(n, GlobalObject.ECostumeGetStasus.eCostumeGetHave);			
			// ★を減する
			GlobalObject.gGetHoshiNumberTotal -= CostumeHoshiCost;

			// プレイスタイル表示
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet) == 0 ) {
				// Value 1 is what Update waits for to show the first-costume tutorial.
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet, 1);
			}
			
			GlobalObject.SaveGameData();
		}

		// 変更を反映
		GoCostumeShop();
	}

	/// <summary>
	/// Update calls this when eGameFlagPurchasingEnd becomes non-zero. It rebuilds the current
	/// shop's list, closes its purchase window, refreshes the item tab and opens a common window
	/// with the result. A flag of 1 gives the success message with PurchasingItemName; any other
	/// non-zero value gives the failure message. Resetting the flag to 0 at the end stops Update
	/// from calling it again on the next frame.
	/// </summary>
	public void UpdateShopItemDisplay()
	{
		if( MenuMode == EMenuMode.eMenuModeShopCharacter ) {
			UpdateShopHoshikui();
			PurchaseCostumeWindowMenu.SetActive(false);
		}
		else if( MenuMode == EMenuMode.eMenuModeShopCostume ) {
			UpdateShopCostume();
			PurchaseCostumeWindowMenu.SetActive(false);
		}
		else {
			// Any mode other than the character and costume shops, the item shop included,
			// refreshes the item shop list.
			UpdateShopItem();
			PurchaseWindowMenu.SetActive(false);
		}
		
		
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		
		// 情報更新
		CommonWindowInst = Instantiate(CommonWindow);
		CommonWindowInst.SetParent(CanvasRoot, false);

		Text[] txts = CommonWindowInst.GetComponentsInChildren<Text>();
		foreach( Text txt in txts ) {
			if( txt.name == "CommonMesText" ) {
				if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd) == 1 ) {
					txt.text = PurchasingItemName + "を購入しました";
				}
				else {
					txt.text = "購入できませんでした";
				}
			}
		}

		CommonWindowButton = CommonWindowInst.GetComponentInChildren<Button>();
		CommonWindowButton.onClick.AddListener(delegate() {
			OnClickCloseCommonWindow();
		});
		// While set, the first-character and first-costume tutorial coroutines wait for this
		// window to close.
		IsCommonWindow = true;
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd, 0);
	}
	
	/// <summary>
	/// プレイヤープロフィール
	/// </summary>
	public void GoPlayerProfile()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModePlayerProfile;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Profile screen. It shows the active character, the worn costume and the packed progress
		// counters.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(true);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(false);
		SelectCostumeModel.SetActive(false);
		// Both models are hidden on the profile, and the close-up panel starts hidden.
		ProfileCloseUpMenu.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		// Among the screen methods, only the profile turns ShareButton on.
		ShareButton.SetActive(true);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("プロフィール");
		MenuTitle.ActiveNormal();

		//
		// ほしくいデータ表示
		//
		ProfHoshikuiNameText.text = GlobalObject.instance.HoshikuiName[GlobalObject.GetHoshikui()];
		// A costume value of -1 means none is worn, the value OnClickTakeOffCostume sets.
		if( GlobalObject.GetCostume() != -1 ) {
			ProfCostumeNameText.text = GlobalObject.instance.CostumeName[GlobalObject.GetCostume()];
		}
		else {
			ProfCostumeNameText.text = "なし";
		}
		// Each counter packs two numbers as first*10000 + second and is printed as first/second,
		// so 30008 becomes 3/8.
		int area = GlobalObject.GetReleaseArea();
		ProfReleaseAreaText.text = string.Format("{0}/{1}", area / 10000, area % 10000);
		int nmstage = GlobalObject.GetNormalClearStage();
		ProfNormalClearText.text = string.Format("{0}/{1}", nmstage / 10000, nmstage % 10000);
		int fastage = GlobalObject.GetPerfectClearStage();
		ProfPerfectClearText.text = string.Format("{0}/{1}", fastage / 10000, fastage % 10000);
		int gha = GlobalObject.GetHoshikuiGatheringCount();
		ProfHoshikuNumberText.text = string.Format("{0}/{1}", gha / 10000, gha % 10000);
		int gca = GlobalObject.GetCostumeGatheringCount();
		ProfCostumeNumberText.text = string.Format("{0}/{1}", gca / 10000, gca % 10000);
		ProfPlayingCountText.text = GlobalObject.gPlayingTimes.ToString();
	}
	
	// プロフィール拡大表示
	public void GoProfileCloseUp()
	{
		// Swaps the profile panel for its close-up, and ReturnProfileCloseUp swaps them back.
		// OnClickReturnPrevious has no mapping for the close-up mode and falls to its Title-scene
		// default.
		SoundManager.instance.PlaySE(0);
		MenuMode = EMenuMode.eMenuModePlayerProfileCloseUp;
		ProfileMenu.SetActive(false);
		SelectCostumeModel.SetActive(false);
		ProfileCloseUpMenu.SetActive(true);
	}
	
	// プロフィール拡大
	public void ReturnProfileCloseUp()
	{
		SoundManager.instance.PlaySE(2);
		MenuMode = EMenuMode.eMenuModePlayerProfile;
		ProfileMenu.SetActive(true);
		SelectCostumeModel.SetActive(false);
		ProfileCloseUpMenu.SetActive(false);
	}
	
	// ソーシャルコネクションにつなぐ
	public void OnClickShare()
	{
		StartCoroutine( Share() );
	}
	
	/// <summary>
	/// Requests a screenshot and waits for the end of the frame, when Unity performs the capture.
	/// It then passes a fixed caption, a link and the file path under
	/// Application.persistentDataPath to SocialConnector.Share. The file name must match in both
	/// places.
	/// </summary>
	IEnumerator Share()
	{
		Application.CaptureScreenshot("screenshot.png");
		
		yield return new WaitForEndOfFrame();
		
		string text = "ホシクイゲームアプリ";
		string url = "http://www.stargame.example/smartphone/hoshikui/";
		string texture_url = Application.persistentDataPath + "/screenshot.png";
		
		SocialConnector.Share(text, url, texture_url);
	}
	
	/// <summary>
	/// おしらせページ
	/// </summary>
	public void GoNewsMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeNewsInformation;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Shows the news instance created in Start and hides the other sub-menus.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(true);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("おしらせ");
		MenuTitle.ActiveNormal();
		
	}
	
	// あそびかたを開く
	public void GoPlayingMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModePlayingManual;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Manual screen. It always opens on page 0, the index page.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(true);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(true);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(true);

		// タイトル表示
		MenuTitle.SetText("あそびかた");
		MenuTitle.ActiveNormal();

		// ページ表示
		PlayingManualPage = 0;
		SetPlayingManualPage(PlayingManualPage);
	}

	// あそびかたページ変更
	public void SetPlayingManualPage( int page )
	{
		// 数値表示
		int num = 0;
		// Page 0 is the index page, where the page counter and both arrows are hidden.
		if( page == 0 ) {
			PlayingMenuPage.gameObject.SetActive(false);
			BackArrow.SetActive(false);
			NextArrow.SetActive(false);
		}
		else {
			PlayingMenuPage.gameObject.SetActive(true);
			BackArrow.SetActive(true);
			NextArrow.SetActive(true);
		}
		
		// ページ更新
		foreach( GameObject go in PlayingManual ) {
			// The entry at position page is shown and all others are hidden. A page beyond the
			// array leaves none shown.
			if( page == num ) {
				go.gameObject.SetActive(true);
			}
			else {
				go.gameObject.SetActive(false);
			}
		num++;
		}
		// 「あそびかた」タイトル
		int offset = 0;
		// Pages fall into four groups, each numbered from 1. Pages 1-5 read 1/5 to 5/5. Pages 6-7
		// read 1/2 and 2/2. Pages 8-12 read 1/5 to 5/5. Pages 13 and 14 read 13-12 = 1/2 and 2/2.
		int max = 5;
		if( page >= 13 ) {
			offset = 12;
			max = 2;
		}
		else if( page >= 8 ) {
			offset = 7;
			max = 5;
		}
		else if( page >= 6 ) {
			offset = 5;
			max = 2;
		}
		PlayingMenuPageText.text = ( page - offset ).ToString() + "/" + ( max ).ToString() ;
		
	}
	
	// サウンド設定を開く
	public void GoSoundSettings()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeSoundSettingMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Sound screen. Its sliders are loaded from the stored volumes at the end.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(true);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("サウンド");
		MenuTitle.ActiveNormal();
		
		// スライダー更新
		VolumeBGMSetting.value = (float)GlobalObject.gBGMVolume;
		// Setting Slider.value from code fires onValueChanged when the value changes, so any
		// handler bound to the slider also runs on this write.
		VolumeSESetting.value = (float)GlobalObject.gSEVolume;
	}
	
	/// <summary>
	/// クレジットページ
	/// </summary>
	public void GoCreditsViewer()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeCreditsViewer;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Shows the credits instance created in Start.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(true);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("クレジット");
		MenuTitle.ActiveNormal();
		
	}
	
	/**
	 * 特商法表記
	 */
	public void GoTradeLawMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeTradeLawViewer;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		// Shows the trade-law instance created in Start.
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(true);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("特定商取引法に基づく表記");
		MenuTitle.ActiveNormal();
		
	}

	// 通知設定を開く
	public void GoNoticeSettings()
	{
		// Unlike most screen methods, this one plays its own SE, because no OnClick wrapper exists
		// for it.
		SoundManager.instance.PlaySE(0);
		
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeNoticeSettingMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(true);
		ClearPresentMenuInst.gameObject.SetActive(false);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("通知");
		MenuTitle.ActiveNormal();
		
		// スライダー更新
		VolumeBGMSetting.value = (float)GlobalObject.gBGMVolume;
		// The volume sliders are loaded here as well, although this screen shows the notice menu.
		VolumeSESetting.value = (float)GlobalObject.gSEVolume;
	}
	
	// プレゼント
	public void GoPresentMenu()
	{
		// メニューモード変更
		MenuMode = EMenuMode.eMenuModeClearPresentMenu;
		
		//
		// メニューのスイッチ
		//
		MainMenu.SetActive(true);
		Header.SetActive(true);
		Contents.SetActive(true);
		rightArea.SetActive(false);
		ButtonListMenu.SetActive(false);

		CharaIntroMenu.SetActive(false);
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		PlayingMenu.SetActive(false);
		SoundSettingMenu.SetActive(false);

		// その他メニュー削除
		CreditsMenuInst.gameObject.SetActive(false);
		NewsMenuInst.gameObject.SetActive(false);
		TradeLawMenuInst.gameObject.SetActive(false);
		PushNoticeMenuInst.gameObject.SetActive(false);
		ClearPresentMenuInst.gameObject.SetActive(true);

		// コモンウィンドウ削除
		if( CommonWindowInst != null ) {
			IsCommonWindow = false;
			Destroy(CommonWindowInst.gameObject);
		}
		
		// キャラモデル表示
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		// ボタン
		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}
		OptionButton.interactable = true;
		ShopButton.interactable = true;
		CostumeCastOffButton.gameObject.SetActive(false);		// コスチューム脱がしボタンをオフにする
		
		ShareButton.SetActive(false);

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// タイトル表示
		MenuTitle.SetText("プレゼント");
		MenuTitle.ActiveNormal();
		
		// The second present page shows only once eGameFlagGameClearPresent2 is above 0.
		RectTransform[] clearPresents = ClearPresentMenuInst.GetComponentsInChildren<RectTransform>();
		foreach( RectTransform present in clearPresents ) {
			if( present.name == "PresentPage02" ) {
				if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagGameClearPresent2) > 0 ) {
					present.gameObject.SetActive(true);
				}
				else {
					present.gameObject.SetActive(false);
				}
			}
		}
	}

	// ---------------------ボタン入力を受けたら-------------------------
	// エリアセレクト画面へ戻る
	public void OnClickGoAreaSelect()
	{
		// Tab handler for the area list. It resets gReturnTitle as the other tab openers do.
		SoundManager.instance.PlaySE(0);
		GlobalObject.gReturnTitle = false;
		GoAreaSelect();
	}
	
	// ステージ選択画面へ遷移する
	public void OnClickGoStageSelect(int area)
	{
		// Opens the stage list for 1-based area. It records the area in selectArea and
		// gSelectedArea, which StartGame and the back path read, builds a fresh per-area stage
		// instance, and sets each stage's star animation.
		Debug.Log(area.ToString());
		selectArea = area;
		GlobalObject.gSelectedArea = area;

		SoundManager.instance.PlaySE(0);
		MenuMode = EMenuMode.eMenuModeStageSelect;
		GlobalObject.gReturnTitle = false;
		
		MainMenu.SetActive(true);
		Header.SetActive(true);
		Contents.SetActive(true);
		// The StageSelect panel itself stays hidden. The per-area instance placed under
		// MenuContentRoot holds the content.
		AreaSelect.SetActive(false);
		StageSelect.SetActive(false);
		CharacterMenu.SetActive(false);
		ItemMenu.SetActive(false);
		ShopMenu.SetActive(false);
		OptionMenu.SetActive(false);
		MenuModel.SetActive(true);
		SelectCostumeModel.SetActive(false);

		ShareButton.SetActive(false);

		AreaButton.interactable = true;
		CharaButton.interactable = true;
		if( GlobalObject.GetItemCount() > 0 ) {
			ItemButton.interactable = true;
		}
		else {
			ItemButton.interactable = false;
		}

		// 左右矢印
		BackArrow.SetActive(false);
		BackArrow2.SetActive(false);
		NextArrow.SetActive(false);

		// Area names are indexed by area-1.
		MenuTitle.SetText(string.Format("エリア{0}:{1}", selectArea, GlobalObject.instance.AreaName[selectArea - 1]));
		MenuTitle.ActiveButton();
		MenuTitle.AddListener(delegate() {
			int area2 = area + 1;

			// The title steps to the next area and wraps to 1 after the last released one.
			// GetReleaseArea packs released*10000 + total; the integer division already truncates,
			// so CeilToInt changes nothing. With 40007, areas 1 to 4 cycle, and area 4 goes to 1.
			int max = Mathf.CeilToInt( (float)( GlobalObject.GetReleaseArea() /10000 ) );
			if( area2 > max ) {
				area2 = 1;
			}
			
			OnClickGoStageSelect(area2);
		});
		
		//
		// リザルト表示削除
		//
		GameObject[] obj = GameObject.FindGameObjectsWithTag("StageStars");
		foreach( GameObject go in obj ) {
			Destroy(go);
		}

		// ステージ表示をエリア別にする
		int i = 0;
		// Areas 1 to 5 have their own layout in StageSelectArea. Area 6 and later share element 5.
		if( area < 6 ) {
			StageSelectMenuInst = Instantiate(StageSelectArea[area-1]);
		}
		else {
			StageSelectMenuInst = Instantiate(StageSelectArea[5]);
		}
		StageSelectMenuInst.SetParent(MenuContentRoot, false);
		StageSelectMenuInst.gameObject.SetActive(true);
		Text[] texts = StageSelectMenuInst.GetComponentsInChildren<Text>();
		i = 0;
		foreach( Text txt in texts ) {
			// Texts and buttons are matched to stages by hierarchy order alone. The n-th
			// StageStarGetStarNum text shows score index n-1, and the n-th Button opens stage n.
			if( txt.name == "StageStarGetStarNum" ) {
				txt.text = GlobalObject.gScore[area-1, i].ToString();
				i++;
			}
		}
		Button[] btns = StageSelectMenuInst.GetComponentsInChildren<Button>();
		i = 1;
		foreach( Button btn in btns ) {
			// stage is a per-iteration copy so that each button keeps its own number.
			int stage = i;
			btn.onClick.AddListener(delegate() {
				OnClickGotoStage(stage);
			});
			i++;
		}
		Animator[] anis = StageSelectMenuInst.GetComponentsInChildren<Animator>();
		// eGameFlagStageClear packs the last result as area*1000 + stage*100 + starting star
		// mode*10 + final star mode. 2312 gives area 2, stage 3, mode 1 moving to 2.
		int flags = GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagStageClear);
		int groups = flags / 1000;
		int numbers = flags / 100 % 10;
		int stars = flags / 10 % 10;
		int isHalf = flags % 10;
		// Any gArea value above gStageNum puts every stage in the blinking all-clear state.
		int stageClear = GlobalObject.gArea[area-1];
		i = 0;
		foreach( Animator ani in anis ) {
			// エリア全ステージ獲得は点滅状態にする
			if( stageClear > GlobalObject.gStageNum ) {
				ani.SetInteger("StarMode", 2);
				ani.SetTrigger("AreaAllClear");
				i++;
			}
			// 今回クリアしたエリア
			else if( groups == area && i == ( numbers -1 ) ) {
				// The stage just played starts in its previous star mode. PlayStageClearDirection
				// then moves it to the final mode.
				ani.SetInteger("StarMode", stars);
				StartCoroutine(PlayStageClearDirection(ani, isHalf));
				i++;
			}
			// スター表示チェック
			else {
				// Otherwise the mode comes from the score: 2 at or above the passing mark, 1 for
				// any score, 0 for none.
				int passingMark = GlobalObject.instance.StagePassingMark[(area-1)*GlobalObject.gStageNum+i];
				int score = GlobalObject.gScore[area-1, i];
				if( score >= passingMark ) {
					ani.SetInteger("StarMode", 2);
				}
				else if( score > 0 ) {
					ani.SetInteger("StarMode", 1);
				}
				else {
					ani.SetInteger("StarMode", 0);
				}
				i++;
			}
		}
		
		// クリア通知
		if( stageClear > 0 ) {
			// eGameFlagAreaClear is reset whenever this area has a non-zero gArea value.
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagAreaClear, 0);
		}
		
		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1) == 0 ) {
			// Part 1 of the stage-list tutorial shows once. Update shows part 2 when the flag
			// reaches 2.
			TutorialStageSelection1Inst = Instantiate(TutorialStageSelection1);
			TutorialStageSelection1Inst.SetParent(CanvasRoot, false);
			TutorialStageSelection1Inst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1, 1);
		}
	}
	
	// 未実装エリアを開いた場合
	public void OnClickGoNoAreaSelect()
	{
		// Each click creates a new popup. OnClickReturnNoImpremant removes its listener and
		// destroys it.
		SoundManager.instance.PlaySE(0);
		NoImplementedWindowInst = Instantiate(NoImplementedWindow);
		NoImplementedWindowInst.SetParent(CanvasRoot, false);
		
		NoImplementedWindowButton = NoImplementedWindowInst.GetComponentInChildren<Button>();
		NoImplementedWindowButton.onClick.AddListener(delegate() {
			OnClickReturnNoImpremant();
		});
		
	}
	
	/// <summary>
	/// After 0.2 s, sets the final StarMode and fires the Chenge trigger. It then zeroes
	/// eGameFlagStageClear and saves, so reopening the list does not replay the change.
	/// </summary>
	IEnumerator PlayStageClearDirection(Animator ani, int mode)
	{
		yield return new WaitForSeconds(0.2f);
		ani.SetInteger("StarMode", mode);
		ani.SetTrigger("Chenge");
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagStageClear, 0);

		GlobalObject.SaveGameData();
	}
	
	/// <summary>
	/// Until this clears the flag, the first-character and first-costume tutorial checks in Update
	/// stay blocked, because they require it to be 0.
	/// </summary>
	IEnumerator PlayAreaClearDirection()
	{
		yield return new WaitForSeconds(0.5f);
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease, 0);
		
	}
	
	// ステージ選択から戻る
	public void OnClickReturnStageSelect()
	{
		// Reopens the stage list for the area stored in gSelectedArea.
		OnClickGoStageSelect(GlobalObject.gSelectedArea);
	}
	
	// キャラ選択画面へ遷移する
	public void OnClickGotoCharacterMenu()
	{
		SoundManager.instance.PlaySE(0);
		GlobalObject.gReturnTitle = false;
		GoCharacterMenu();
	}
	
	// ほしくい選択画面へ遷移
	public void OnClickGotoCharacterSelectMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoCharacterSelectMenu();
	}

	// コスチューム選択画面へ遷移
	public void OnClickGotoCostumeSelectMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoCostumeSelectMenu();
	}
	
	// リストページを戻る
	public void OnClickButtonListPagePrevious()
	{
		// Left arrow. Its effect depends on MenuMode.
		switch( MenuMode ) {
		case EMenuMode.eMenuModeAreaSelect:
		case EMenuMode.eMenuModeItemMenu:
		case EMenuMode.eMenuModeShopCharacter:
		case EMenuMode.eMenuModeShopItem:
		case EMenuMode.eMenuModeShopCostume:
			SoundManager.instance.PlaySE(0);
			// Scroll lists get a speed that Update applies and decays each frame. Previous moves
			// the list right (+), and Next moves it left (-).
			ScrollButtonX = ScrollButtonXPower;
			break;
		case EMenuMode.eMenuModeCharacterSelect:
			SoundManager.instance.PlaySE(0);
			ButtonListPage--;
			// The page is made 0-based and then stepped back with wrap. With 3 pages, page 1 gives
			// (0+2)%3+1 = 3, and page 2 gives (1+2)%3+1 = 1.
			ButtonListPage = (ButtonListPage + ButtonListPageMax - 1 ) % ButtonListPageMax+1;
			UpdateCharacterSelectMenu();
			break;
		case EMenuMode.eMenuModeCostumeSelect:
			SoundManager.instance.PlaySE(0);
			ButtonListPage--;
			ButtonListPage = (ButtonListPage + ButtonListPageMax - 1 ) % ButtonListPageMax+1;
			UpdateCostumeSelectMenu();
			break;
		case EMenuMode.eMenuModeCharacterIntoroduce:
			// Steps down to the previous listed character and wraps from -1 to gHoshikuiKindMax-2.
			// The Next handler wraps at gHoshikuiKindMax-1 to 0, so the cycle covers indices 0 to
			// gHoshikuiKindMax-2. Sound and redraw happen only if the selection changed.
			int old = selectHoshikui;
			do {
				selectHoshikui--;
				if( selectHoshikui < 0 ){
					selectHoshikui = GlobalObject.gHoshikuiKindMax - 2;
				}			
			} while( GlobalObject.gGetHoshikui[selectHoshikui] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist );
			if( old != selectHoshikui && selectHoshikui >= 0 ) {
				SoundManager.instance.PlaySE(0);
				UpdateCharacterIntoroduction(selectHoshikui);
			}
			break;
		case EMenuMode.eMenuModePlayingManual:
			int page = PlayingManualPage;
			SoundManager.instance.PlaySE(0);
			// Within each group, the first page wraps to the group's last page (1 to 5, 6 to 7, 8
			// to 12, 13 to 14). Other pages step down by one.
			if( page == 13 ) {
				page = 14;
			}
			else if( page == 8 ) {
				page = 12;
			}
			else if( page == 6 ) {
				page = 7;
			}
			else if( page == 1 ) {
				page = 5;
			}
			else {
				page--;
			}
			
			PlayingManualPage = page;
			SetPlayingManualPage(page);
			break;
			
		}
	}

	// リストページを進む
	public void OnClickButtonListPageNext()
	{
		switch( MenuMode ) {
		case	EMenuMode.eMenuModeAreaSelect:
		case EMenuMode.eMenuModeItemMenu:
		case EMenuMode.eMenuModeShopCharacter:
		case EMenuMode.eMenuModeShopItem:
		case EMenuMode.eMenuModeShopCostume:
			SoundManager.instance.PlaySE(0);
			ScrollButtonX = -ScrollButtonXPower;
			break;
		case EMenuMode.eMenuModeCharacterSelect:
			SoundManager.instance.PlaySE(0);
			ButtonListPage--;
			// The page is made 0-based, then (p+1)%max+1 moves it forward with wrap. With 3 pages,
			// page 1 becomes 2, and page 3 becomes (2+1)%3+1 = 1.
			ButtonListPage = (ButtonListPage+1) % ButtonListPageMax + 1;
			UpdateCharacterSelectMenu();
			break;
		case EMenuMode.eMenuModeCostumeSelect:
			SoundManager.instance.PlaySE(0);
			ButtonListPage--;
			ButtonListPage = (ButtonListPage+1) % ButtonListPageMax + 1;
			UpdateCostumeSelectMenu();
			break;
		case EMenuMode.eMenuModeCharacterIntoroduce:
			int old = selectHoshikui;
			do {
				selectHoshikui++;
				// Wraps to 0 at gHoshikuiKindMax-1, mirroring the Previous handler.
				if( selectHoshikui >= GlobalObject.gHoshikuiKindMax-1 ){
					selectHoshikui = 0;
				}			
			} while( GlobalObject.gGetHoshikui[selectHoshikui] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetNoExsist );
			if( old != selectHoshikui ) {
				SoundManager.instance.PlaySE(0);
				UpdateCharacterIntoroduction(selectHoshikui);
			}
			break;
		case EMenuMode.eMenuModePlayingManual:
			int page = PlayingManualPage;
			SoundManager.instance.PlaySE(0);
			// Within each group, the last page wraps to the group's first page (5 to 1, 7 to 6, 12
			// to 8, 14 to 13). Other pages step up by one.
			if( page == 14 ) {
				page = 13;
			}
			else if( page == 12 ) {
				page = 8;
			}
			else if( page == 7 ) {
				page = 6;
			}
			else if( page == 5 ) {
				page = 1;
			}
			else {
				page++;
			}
			
			PlayingManualPage = page;
			SetPlayingManualPage(page);
			break;
		}
	}
	
	// リスト用ボタン押下
	public void OnClickButtonListButton(int no)
	{
		// no is the slot 0..7 on the current page. The character list opens that character's
		// introduction, and the costume list tries to equip that costume.
		SoundManager.instance.PlaySE(0);
		switch( MenuMode ) {
		// ほしくいメニュー
		case EMenuMode.eMenuModeCharacterSelect:
			GoCharacterIntoroduction(no);
			break;
		// コスチュームメニュー
		case EMenuMode.eMenuModeCostumeSelect:	
			OnClickSetCostume(no);
			break;
		}
	}
	
	// ほしくい選択
	public void OnClickBringHoshikui()
	{
		SoundManager.instance.PlaySE(0);
		// Makes the character last shown on the introduction page the active one, returns to the
		// character menu, then saves.
		GlobalObject.SetHoshikui(selectHoshikui);
		GoCharacterMenu();
		GlobalObject.SaveGameData();
	}

	// お気に入りに登録
	public void OnClickFavouriteHoshikui()
	{
		SoundManager.instance.PlaySE(0);
		// Toggles between eHoshikuiFavourite and eHoshikuiGetExsist. Any other status becomes
		// Favourite.
		if( GlobalObject.gGetHoshikui[selectHoshikui] == (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite ) {
			GlobalObject.gGetHoshikui[selectHoshikui] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiGetExsist;
		}
		else {
			GlobalObject.gGetHoshikui[selectHoshikui] = (int)GlobalObject.EHoshikuiGetStasus.eHoshikuiFavourite;
		}
		GlobalObject.SaveGameData();
	}
	
	// コスチューム選択
	public void OnClickSetCostume(int no)
	{
		// Converts the slot to a gGetCostume index with the same walk as the costume list. It
		// equips the costume only if owned, plays SE 2 otherwise, and saves in both cases.
		int offset = (ButtonListPage-1)*ButtonListPageNum + no;
		int index = 0;
		int nowpage = 0;
		while( true ) {
			if( GlobalObject.gGetCostume[index] != (int)GlobalObject.ECostumeGetStasus.eCostumeGetNoExsist ) {
				if( nowpage == offset ) {
					break;
				}
				nowpage++;
			}
			index++;
		}

		if( GlobalObject.gGetCostume[index] == (int)GlobalObject.ECostumeGetStasus.eCostumeGetHave ) {
			SoundManager.instance.PlaySE(0);
			GlobalObject.SetCostume(index);
		}
		else {
			SoundManager.instance.PlaySE(2);
		}
		
		GlobalObject.SaveGameData();
	}
	
	// コスチュームを脱がす
	public void OnClickTakeOffCostume()
	{
		SoundManager.instance.PlaySE(2);
		// -1 means no costume, the value the profile checks for.
		GlobalObject.SetCostume(-1);
		GlobalObject.SaveGameData();
	}
	
	/// アイテム一覧へ
	public void OnClickGotoItemMenu()
	{
		SoundManager.instance.PlaySE(0);
		// The tab openers reset gReturnTitle so that back navigates within the menu. The shop and
		// sub-page openers below leave it unchanged.
		GlobalObject.gReturnTitle = false;
		GoItemMenu();
	}
	/// その他一覧へ
	public void OnClickGotoOptionMenu()
	{
		SoundManager.instance.PlaySE(0);
		GlobalObject.gReturnTitle = false;
		GoOptionMenu();
	}
	/// ショップメニューへ
	public void OnClickGotoShopMenu()
	{
		SoundManager.instance.PlaySE(0);
		GlobalObject.gReturnTitle = false;
		GoShopMenu();
	}
	
	// ほしくいショップへ
	public void OnClickGotoCharacterShopMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoCharacterShop();
	}
	// アイテムショップへ
	public void OnClickGotoItemShopMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoItemShop();
	}
	
	// コスチュームショップへ
	public void OnClickGotoCostumeShopMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoCostumeShop();
	}
	
	// プレイヤープロフィールへ
	public void OnClickGotoPlayerProfileMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoPlayerProfile();
	}
	
	// おしらせページへ
	public void OnClickGotoNewsInformation()
	{
		SoundManager.instance.PlaySE(0);
		GoNewsMenu();
	}

	// あそびかたへ
	public void OnClickGotoInstructionPlaying()
	{
		SoundManager.instance.PlaySE(0);
		GoPlayingMenu();
	}
	
	// あそびかたページを指定する
	public void OnClickGotoPageInstructionPlaying(int page)
	{
		// Jumps straight to the given manual page. The arrows then move within that page's group.
		Debug.Log("page " + page.ToString());
		SoundManager.instance.PlaySE(0);
		PlayingManualPage = page;
		SetPlayingManualPage(PlayingManualPage);
	}
	
	// サウンド設定へ
	public void OnClickGotoSoundSettingsMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoSoundSettings();
	}
	
	public void OnChangeSliderBGMVolume()
	{
		// Stores the slider value in gBGMVolume and asks SoundManager to apply it. Nothing is
		// saved here.
		GlobalObject.gBGMVolume = VolumeBGMSetting.value;
		SoundManager.instance.UpdateBGMVolume();
	}

	public void OnChangeSliderSEVolume()
	{
		GlobalObject.gSEVolume = VolumeSESetting.value;
		// SE 0 plays after the level is stored, so the player hears the new volume.
		SoundManager.instance.PlaySE(0);
	}

	public void OnClickSaveLocalNotice()
	{
		// The sliders act as switches. Each non-zero slider sets the bit for its position in
		// hierarchy order: sliders on, off, on give 1 + 4 = 5, stored in
		// eGameFlagLocalNoticeSetting. i&31 keeps the shift within 0..31.
		Slider[] sliders = PushNoticeMenuInst.GetComponentsInChildren<Slider>();

		Debug.Log("Change Notice Settings.");		
		int i = 0;
		int lm_ntc = 0;
		foreach( Slider s in sliders ) {
			if( s.value == 0 ) {
				Debug.Log(i.ToString() + " OFF");
			}
			else {
				Debug.Log(i.ToString() + " ON");
				lm_ntc += (1 << (i&31) );
			}
			i++;
		}
		Debug.Log("SET " + lm_ntc.ToString() );
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagLocalNoticeSetting, lm_ntc);
		SoundManager.instance.PlaySE(0);
		GoOptionMenu();
	}

	public void OnClickGotoOPViewer()
	{
		// The OP flag is set to 2 and BGM 2 replaces the menu music before the OP scene loads.
		GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagOP, 2);
		
		SoundManager.instance.StopBGM();
		SoundManager.instance.PlayBGM(2);
		SoundManager.instance.PlaySE(0);
		SceneManager.LoadScene("OP");
	}
	
	/// <summary>
	/// クレジットページへ
	/// </summary>
	public void OnClickGotoCreditsViewer()
	{
		SoundManager.instance.PlaySE(0);
		GoCreditsViewer();
	}
	
	/// <summary>
	/// 特商法へ
	/// </summary>
	public void OnCLickGotoTradeLaw()
	{
		SoundManager.instance.PlaySE(0);
		GoTradeLawMenu();
	}
	
	/// <summary>
	/// プレゼントへ
	/// </summary>
	public void OnClickGotoPresentMenu()
	{
		SoundManager.instance.PlaySE(0);
		GoPresentMenu();
	}
	
	// ゲーム画面へ遷移する
	public void OnClickGotoGameTest()
	{
		// Loads the plain Game scene directly, without spending stamina or saving.
		SoundManager.instance.PlaySE(1);
		GlobalObject.gStageName = "Game";
		SceneManager.LoadScene("Game");
	}
	
	public void OnClickGotoStage( int n )
	{
		// GainStamina(0) serves as a read of the current stamina. At 0 or below, the stamina
		// window opens instead of the stage.
		if( GlobalObject.GainStamina(0) <= 0 ) {
			// スタミナ不足のウィンドウを開く
			StaminaOutWindowInst = Instantiate(StaminaOutWindow);
			StaminaOutWindowInst.SetParent(CanvasRoot, false);		

			Button[] btns = StaminaOutWindowInst.GetComponentsInChildren<Button>();
			// Buttons are numbered in hierarchy order, each capturing its own copy. Button 0 leads
			// to the item tab and is disabled while the inventory is empty.
			int index = 0;
			foreach(Button btn in btns) {
				int tmp = index;
				btn.onClick.AddListener(delegate() {
					OnClickReturnStaminaCHeck(tmp);
				});
				if( index == 0 && GlobalObject.GetItemCount() == 0 ) {
					btn.interactable = false;
				}
				index++;
			}
			return;
		}
		
		SoundManager.instance.PlaySE(1);
		// The start sound plays first. StartGame waits for it before leaving.
		StartCoroutine( StartGame(n) );
	}

	/// <summary>
	/// After one second, builds the scene name: {0,2:D2} pads the area to two digits, so area 3
	/// stage 4 loads scene 03_4. gSelectedStage is set, one stamina is spent and the game is saved,
	/// all before the load.
	/// </summary>
	IEnumerator StartGame(int n) {
		yield return new WaitForSeconds(1);
		SoundManager.instance.StopBGM();
		string stg = string.Format("{0,2:D2}_{1,1}", selectArea, n);
		GlobalObject.gSelectedStage = n;

		// スタミナを消費する
		GlobalObject.GainStamina(-1);

		// セーブデータからシーンを再現できるようにする
		GlobalObject.SaveGameData();
		

		GlobalObject.gStageName = stg;
		GlobalObject.gResultStageName = GlobalObject.instance.AreaName[selectArea - 1];
		SceneManager.LoadScene(stg);
	}

	public void OnClickReturnStaminaCHeck(int n)
	{
		// Destroys the stamina window. n = 0 opens the item tab, 1 opens the item shop, and any
		// other value only closes the window.
		Button[] btns = StaminaOutWindowInst.GetComponentsInChildren<Button>();
		foreach( Button btn in btns ) {
			btn.onClick.RemoveAllListeners();
		}
		Destroy(StaminaOutWindowInst.gameObject);
		
		SoundManager.instance.PlaySE(0);
		if( n == 0 ) {
			GoItemMenu();
		}
		else if( n == 1 ) {
			GoItemShop();
		}
	}

	/// <summary>
	/// Closing clears IsCommonWindow, which lets waiting tutorial coroutines continue.
	/// </summary>
	public void OnClickCloseCommonWindow()
	{
		SoundManager.instance.PlaySE(0);
		CommonWindowButton.onClick.RemoveAllListeners();
		IsCommonWindow = false;
		Destroy(CommonWindowInst.gameObject);
	}
	
	// 未実装ウィンドウを閉じる
	public void OnClickReturnNoImpremant()
	{
		// Removes the popup's listener before destroying it.
		SoundManager.instance.PlaySE(0);
		NoImplementedWindowButton.onClick.RemoveAllListeners();
		Destroy(NoImplementedWindowInst.gameObject);
	}

	/// <summary>
	/// Started by Update when an area is released during the stage list. After 2.5 s it opens the
	/// area list, where the new area's row plays its reveal.
	/// </summary>
	private IEnumerator WaitNextAreaRelease()
	{
		yield return new WaitForSeconds(2.5f);
		GoAreaSelect();
	}

	
	/// <summary>
	/// Per-frame polling: the quit key, header counters, list scrolling, tutorial triggers, the
	/// return after an area release, and purchase results.
	/// </summary>
	void Update()
	{
		// Only on Android and the Windows standalone player, the Escape key saves and quits.
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer ) {
			if( Input.GetKey(KeyCode.Escape) ) {
				GlobalObject.SaveGameData();
				Application.Quit();
				return;				
			}
		}
		// スタミナとカウンター情報を常に更新しておく
		HoshiTakeNumberText.text = GlobalObject.gGetHoshiNumberTotal.ToString();
		// GainStamina(0) is a read, used here for the current stamina display.
		StaminaNowText.text = GlobalObject.GainStamina(0).ToString();
		StaminaMaxText.text = "/" + GlobalObject.GainStaminaMax().ToString();
		
		// ほしくい一覧のスライドを行う
		if( Mathf.Abs(ScrollButtonX) >= 1 ) {
			// The list moves ScrollButtonX units per frame while the speed decays by 0.975 each
			// frame. Starting at 40, it moves for 146 frames, about 1560 units in total, because
			// 40 x 0.975^146 falls below 1. The distance does not depend on frame rate, but the
			// duration does.
			RectTransform list = MenuContent.gameObject.GetComponent<RectTransform>();
			Vector3 vec3 = list.position;
			vec3.x += ScrollButtonX;
			list.position = vec3;
			ScrollButtonX *= 0.975f;
		}
		
		// チュートリアル
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1) == 2 && GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect2) == 0 ) {
			// Part 2 of the stage-list tutorial waits for eGameFlagFirstStageSelect1 to reach 2.
			// This class only sets that flag to 1.
			TutorialStageSelection2Inst = Instantiate(TutorialStageSelection2);
			TutorialStageSelection2Inst.SetParent(CanvasRoot, false);
			TutorialStageSelection2Inst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect2, 1);
		}

		// ステージリザルト演出が終わったらエリアに戻る
		if( MenuMode == EMenuMode.eMenuModeStageSelect ) {
			// Switching MenuMode first makes this branch run once. The area list opens after the
			// 2.5 s wait in WaitNextAreaRelease.
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease) != 0 ) {
				MenuMode = EMenuMode.eMenuModeAreaSelect;
				StartCoroutine("WaitNextAreaRelease");
			}
		
			// クリア通知
			if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageClear) == 1 ) {
				// The flag is set to 2 before returning. The return skips the later checks for
				// this frame only.
				StartCoroutine("TutorialFirstStageClear");
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstStageClear, 2);
				return;
			}
		}
		// The character and costume tutorials wait until no area release is pending. Setting the
		// flag to 2 keeps them from starting twice.
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter) == 1 && GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease) == 0 ) {
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCharacter, 2);
			StartCoroutine("TutorialFirstCharacterGet");
		}
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet) == 1 && GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagNextAreaRelease) == 0 ) {
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstCostumeGet, 2);
			StartCoroutine("TutorialFirstCostume");
		}
		// ショップ表示更新用フラグチェック
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagPurchasingEnd) != 0 ) {
			// Becomes non-zero when a purchase finishes. UpdateShopItemDisplay resets it.
			UpdateShopItemDisplay();
		}
	}

	// コモンウィンドウを開く
	private IEnumerator TutorialFirstStageClear()
	{

		// After 2.5 s, shows the congratulation message in a common window. Setting IsCommonWindow
		// makes the first-character and first-costume tutorials wait until it is closed.
		yield return new WaitForSeconds(2.5f);
		RectTransform obj = Instantiate(CommonWindow);
		CommonWindowInst = obj;
		CommonWindowInst.SetParent(CanvasRoot, false);

		Text[] txt = CommonWindowInst.GetComponentsInChildren<Text>();
		foreach( Text tx in txt ) {
			if( tx.name == "CommonMesText" ) {
				tx.text = "ステージクリアおめでとう\nほかのステージもどんどんクリアしてみよう";
			}
		}
		CommonWindowButton = CommonWindowInst.GetComponentInChildren<Button>();
		CommonWindowButton.onClick.AddListener(delegate() {
			OnClickCloseCommonWindow();
		});
		IsCommonWindow = true;
		
		// セーブ
		GlobalObject.SaveGameData();
	}

	/// <summary>
	/// Waits 2.5 s, then polls each frame until no common window is open, so this panel does not
	/// appear over a message. It then shows the panel and saves.
	/// </summary>
	private IEnumerator TutorialFirstCharacterGet()
	{
		yield return new WaitForSeconds(2.5f);
		while( IsCommonWindow ) {
			yield return null;
		}
		RectTransform gobj = Instantiate(TutorialFirstGetHoshikui);
		TutorialFirstGetHoshikuiInst = gobj;
		TutorialFirstGetHoshikuiInst.SetParent(CanvasRoot, false);
		TutorialFirstGetHoshikuiInst.gameObject.SetActive(true);

		// セーブ
		GlobalObject.SaveGameData();
	}
	
	/// <summary>
	/// Same wait-then-show sequence for the first-costume panel.
	/// </summary>
	private IEnumerator TutorialFirstCostume()
	{
		yield return new WaitForSeconds(2.5f);
		while( IsCommonWindow ) {
			yield return null;
		}
		RectTransform gobj = Instantiate(TutorialFirstGetCostume);
		TutorialFirstGetCostumeInst = gobj;
		TutorialFirstGetCostumeInst.SetParent(CanvasRoot, false);
		TutorialFirstGetCostumeInst.gameObject.SetActive(true);

		// セーブ
		GlobalObject.SaveGameData();
	}
}
