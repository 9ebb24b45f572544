/*
 * Holds all game progress as static fields shared across scenes, with one persistent instance
 * supplying inspector-set tables such as unlock conditions and costume membership. On Start it
 * allocates default state, then either writes a new save file or loads the existing one. The
 * loader fills the arrays that InitializeGameData allocated, so that call must come first. Update
 * restores stamina over real time and tracks session time, saving whenever stamina ticks.
 * SetNotImplemented runs after both initialization and loading to mark hidden entries and to
 * recompute collection-based costume unlocks from stage scores.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.Purchasing; 
using UnityEngine.UI;

public class GlobalObject : MonoBehaviour {
	/// <summary>
	/// Ownership states stored per entry in gGetHoshikui; -1 marks entries that SetNotImplemented
	/// hides and GetHoshikuiGatheringCount leaves out of the total.
	/// </summary>
	public enum EHoshikuiGetStasus {
		eHoshikuiGetNoExsist	= -1,
		eHoshikuiGetNone		=  0,
		eHoshikuiGetPurchase	=  1,
		eHoshikuiGetExsist		=  2,
		eHoshikuiFavourite		=  3,
	};
	/// <summary>
	/// Per-suit states in gGetCostumeSuit; SetNotImplemented moves None to Purchase or Have once
	/// enough stages are cleared.
	/// </summary>
	public enum ECostumeSuitGetStasus {
		eCostumeSuitGetNoExsist	= -1,
		eCostumeSuitGetNone		=  0,
		eCostumeSuitGetPurchase	=  1,
		eCostumeSuitGetHave		=  2,
	};
	/// <summary>
	/// Per-costume states in gGetCostume, set in groups of up to three by GetCostumeSuit.
	/// </summary>
	public enum ECostumeGetStasus {
		eCostumeGetNoExsist	= -1,
		eCostumeGetNone		=  0,
		eCostumeGetPurchase	=  1,
		eCostumeGetHave		=  2,
	};
	/// <summary>
	/// Indexes into gFlag; the named slots use 0 to 21 of the gFlagMax (64) slots.
	/// </summary>
	public enum EGameFlag {
		eGameFlagOP						= 0,
		eGameFlagFirstAction1			= 1,
		eGameFlagFirstAction2			= 2,
		eGameFlagFirstItem				= 3,
		eGameFlagFirstShop				= 4,
		eGameFlagFirstAreaSelect		= 5,
		eGameFlagFirstStageSelect1		= 6,
		eGameFlagFirstStageSelect2		= 7,
		eGameFlagFirstCharacter			= 8,
		eGameFlagFirstCostumeGet		= 9,
		eGameFlagFirstStageClear		= 10,
		eGameFlagStageClear				= 11,
		eGameFlagAreaClear				= 12,
		eGameFlagNextAreaRelease		= 13,
		eGameFlagGiftArea1				= 14,
		eGameFlagDailyBonus1			= 15,
		eGameFlagDailyBonus2			= 16,
		eGameFlagPurchasingEnd			= 17,
		eGameFlagLocalNoticeSetting		= 18,
		eGameFlagAdvertiseRemove		= 19,
		eGameFlagGameClearPresent1		= 20,
		eGameFlagGameClearPresent2		= 21,
	};



	/// <summary>
	/// Set by the first Awake; static methods that read inspector tables (GetCostumeSuit,
	/// GetPerfectClearStage, SetNotImplemented) need it set before they run.
	/// </summary>
	public static GlobalObject instance;

	public bool	bDebug;

	// Inspector parameters
	public uint StaminaRecoveryTime = 10;

	public string[]	AreaName;

	public string[]	HoshikuiName;
	public string[] HoshikuiDesc;
	public int[]	HoshikuiPrice1;
	public int[]	HoshikuiPrice2;

	public string[]	CostumeName;
	/// <summary>
	/// Maps a gGetCostume index to a costume ID; GetCostumeSuit searches it linearly.
	/// </summary>
	public int[]	CostumeID;
	public string[]	CostumeSuitName;
	public int[]	CostumeSuitID;
	/// <summary>
	/// Costume IDs making up each suit, indexed by suit, with -1 meaning an empty slot;
	/// GetCostumeSuit looks each ID up in CostumeID to find the gGetCostume index.
	/// </summary>
	public int[]	CostumeSuitItem1;
	public int[]	CostumeSuitItem2;
	public int[]	CostumeSuitItem3;
	public int[]	CostumeSuitPrice1;
	public int[]	CostumeSuitPrice2;

	public string[] ItemName;
	public string[] ItemDesc;
	public int[]	ItemPower;
	public int[]	ItemPrice;
	/// <summary>
	/// Flattened per-stage threshold, read at area*gStageNum+stage by GetPerfectClearStage.
	/// </summary>
	public int[]	StagePassingMark;
	/// <summary>
	/// SetNotImplemented reads rows 6 to 12, where a positive value is a 1-based gGetHoshikui index
	/// to hide.
	/// </summary>
	public int[]	HoshikuiGetConditions1;
	public int[]	HoshikuiGetConditions2;
	/// <summary>
	/// Rows 0 to 5 give, per area, a 1-based suit made purchasable after three cleared stages; rows
	/// 6 to 11 name suits to hide.
	/// </summary>
	public int[]	CostumeGetConditions1;
	public int[]	CostumeGetConditions2;
	/// <summary>
	/// Same layout as CostumeGetConditions1, but the suit in rows 0 to 5 is granted outright after
	/// four cleared stages.
	/// </summary>
	public int[]	CostumeGetConditions3;
	public int[]	AreaClearGetHoshiBonus;
	public int[]	DailyBonusHoshiTotal;
	public int[]	DailyBonusKonpeitoTotal;
	public int 		ItemBottleID		= 13;
	public int 		ItemAdRemoveID		= 14;

	public int[] 	HoshikuiResID;
	public int[] 	CostumeResID;

	//=============================================================================
	//	ゲームデータ
	//=============================================================================
	// 設定
	public static	int		gVersion							= 100;		// セーブデータのバージョン

	// BGM、SE
	public static	double	gBGMVolume							= 0.5;		// BGM音量
	/// <summary>
	/// Both volumes are stored as doubles in the save and cast to float by SoundManager; PlayBGM
	/// clamps the BGM value to 0..1.
	/// </summary>
	public static	double	gSEVolume							= 0.5;		// SE音量

	// ゲーム進行
	public static	MenuControl.EMenuMode	gGameScene;
	public static	bool	gReturnTitle;
	public static	string	gStageName;
	public static	int		gGetHoshiNumber;			// 現在の所持ホシ数
	public static	int		gGetHoshiNumberTotal;		// 過去最高の所持ホシ数
	public static	int		gPlayingTimes;				// ゲームをスタートした回数


	public static	int		gSelectedArea;				// 現在選択中のエリア
	public static	int		gSelectedStage;				// 現在選択中のステージ
	/// <summary>
	/// These counts size gArea and gScore; LoadGameData reads them from the file but writes into
	/// arrays sized by the values in force when InitializeGameData ran.
	/// </summary>
	public static	int		gAreaNum						= 10;
	public static	int		gStageNum						= 6;
	public static	int[]	gArea;						// 何番目までのエリアを解放
	public static	int[,]	gScore;						// 各ステージの達成状況

	// ホシクイ
	public static	int 	gSelectedHoshikui;					// 現在選択中のホシクイ
	/// <summary>
	/// Each of these counts is also written to the save file ahead of its array and read back from
	/// it.
	/// </summary>
	public static	int 	gHoshikuiKindMax				= 20;
	public static	int[]	gGetHoshikui;				// 各ホシクイの獲得状況

	// コスチューム
	public static	int		gSelectedCostume;					// 現在選択中コスチューム
	public static	int		gCostumeKindMax					= 24;
	public static	int		gCostumeSuitKindMax				= 12;
	public static	int[]	gGetCostume;				// コスチューム獲得状況
	public static	int[]	gGetCostumeSuit;			// コスチューム一式獲得状況

	// アイテム
	public static   int     gItemInventoryMax				= 100;
	/// <summary>
	/// Each slot holds item number + 1, with 0 meaning empty, as AddItem writes it.
	/// </summary>
	public static	int[]	gItemInventory;				// アイテム所持状況
	
	// スタミナ
	public static	int		gStamina						= 7;
	/// <summary>
	/// Upper limit for automatic recovery in Update; SetStaminaMax keeps it within 1..999.
	/// </summary>
	public static	int		gStaminaMax						= 7;

	// フラグ
	public static	int		gFlagMax						= 64;
	/// <summary>
	/// Slots are indexed by EGameFlag; values are plain ints, e.g. eGameFlagDailyBonus1 holds a day
	/// number.
	/// </summary>
	public static	int[]	gFlag;


	// プレイ時間
	public static	long	gApplicationStartTime;					// 今回のプレイ開始時刻
	public static	long	gApplicationEndTime;					// 今回のプレイ終了時刻
	public static	long	gApplicationBeginTime;					// 今回のアプリ稼働セッションの開始時間
	public static	long	gApplicationRunningTime;				// 今回のアプリ稼働セッションの継続時間
	public static	long	gApplicationTotalRunnningTime;			// 総プレイ時間
	public static	long	gApplicationDailyBonusTime;				// 何日にデイリーボーナスを確認したか
	/// <summary>
	/// Time in milliseconds of the last stamina tick; Update counts whole recovery intervals from
	/// here.
	/// </summary>
	private static	long	gStaminaTime;

	// ファイルからのセーブデータ読み込み
	private static string gGameDataFileName;

	/// <summary>
	/// Milliseconds added to every GetTime result; SetAdditionalTime accumulates it.
	/// </summary>
	private static	long	hDebugAdditionalTime;					// デバッグ用加算時刻



	// Transfer data
	public static string gResultTitle;
	public static string gResultStageName;
	public static string gPurchaseID;



	/// <summary>
	/// Runs after Awake, so instance is already set when InitializeGameData calls
	/// SetNotImplemented.
	/// </summary>
	void Start () {
		// 始まりは「だいち」ステージ
		gGameScene = MenuControl.EMenuMode.eMenuModeAreaSelect;
		gReturnTitle = false;

		//
		// ゲームを読み込み
		//
		InitializeGameData();
		
		// All times are milliseconds from GetTime; the running time starts at zero and grows in
		// Update.
		gApplicationStartTime	= GetTime();
		gApplicationEndTime		= GetTime();
		gApplicationBeginTime	= GetTime();
		gApplicationRunningTime	= 0;
		gApplicationTotalRunnningTime	= 0;
		// There are 86,400,000 ms in a day, so this is a whole-day count; a loaded save overwrites
		// it.
		gApplicationDailyBonusTime = GetTime() / (60000 * 60 * 24);
		gStaminaTime			= GetTime();

		// The Windows player uses a path relative to the working directory; other platforms use
		// the persistent data folder.
		if( Application.platform == RuntimePlatform.WindowsPlayer ){
			gGameDataFileName = "gamedata.dat";
		}else{
			gGameDataFileName = Application.persistentDataPath + "/gamedata.dat";
		}
		// With no file yet, the defaults from InitializeGameData become the first save; otherwise
		// the loaded values replace them.
		if( ! File.Exists(gGameDataFileName) ){
			Debug.Log("NEW GAME");
			gApplicationStartTime	= GetTime();
			SaveGameData();
		}
		else{
			LoadGameData();
		}
	}

	/// <summary>
	/// Keeps one instance: a later copy destroys its own object, and the survivor persists across
	/// scene loads so its inspector tables stay reachable through instance.
	/// </summary>
	void Awake () {
		//2つ目以降を削除
		if (instance != null) {
			Destroy(gameObject);
		}
		
		//自分をシングルトンに
		if (instance == null) {
			instance = this;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
		long	hTime = GetTime();
		// StaminaRecoveryTime is in minutes; the default 10 gives 600,000 ms.
		long	hInterval = StaminaRecoveryTime * 60000;
		// Example: 1,500,000 ms elapsed with a 600,000 ms interval passes the loop twice, adding
		// up to two stamina, and the clock then restarts from now.
		if( hTime > gStaminaTime+hInterval ){
			hTime -= gStaminaTime;
			for( ; hTime > hInterval; hTime -= hInterval ){
				// Recovery stops at gStaminaMax but never lowers a higher value set by
				// GainStamina.
				if( gStamina < gStaminaMax )
					gStamina ++;
			}
			gStaminaTime = GetTime();
			// Each recovery tick is saved at once, which also folds the running time into the
			// total.
			SaveGameData();
		}

		// プレイ時間
		gApplicationRunningTime = GetTime()-gApplicationBeginTime;
	}
	
	
	
	//
	// ゲームを読み込み（初期化）
	// Native用の関数と名称を合わせるもの（Start()にアプリ起動時の初期化処理があるが個別で呼び出し）
	//
	public static void InitializeGameData(){
		// Resets every progress field to a new-game state and allocates each array at its current
		// size constant; LoadGameData relies on these arrays existing.
		gSelectedHoshikui	= 0;
		gSelectedCostume	= -1;
		gGetHoshiNumber		= 0;
		gGetHoshiNumberTotal= 0;
		gPlayingTimes		= 0;

		int	i;

		// フラグ
		gFlag	= new int[gFlagMax];
		for( i = 0; i < gFlagMax; i ++ ){
			gFlag[i]	= 0;
		}
		// Stores today's day number with the boundary shifted by 10,800,000 ms (three hours), so
		// 02:00 still counts as the previous day.
		SetFlag((int)EGameFlag.eGameFlagDailyBonus1,((int)((GetTime()-10800000)/86400000)));	// デイリーボーナスを取得
		
		// エリア
		int	j;
		gArea	= new int[gAreaNum];
		gScore	= new int[gAreaNum,gStageNum];
		for( i = 0; i < gAreaNum; i ++ ){
			gArea[i]	= 0;
			for( j = 0; j < gStageNum; j ++ ){
				gScore[i,j]	= 0;
			}
		}
		// Only area 0 starts released (value 1); GetReleaseArea counts entries above zero.
		gArea[0]	= 1;		// 始まりは「だいち」エリアから開始

		// ホシクイ
		gGetHoshikui	= new int[gHoshikuiKindMax];
		// Every entry starts at None and three are then preset; SetNotImplemented later overwrites
		// hidden ones with NoExsist.
		for( i = 0; i < gHoshikuiKindMax; i ++ ){
			gGetHoshikui[i]	= (int)EHoshikuiGetStasus.eHoshikuiGetNone;
		}
		gGetHoshikui[0]	= (int)EHoshikuiGetStasus.eHoshikuiGetExsist;	// 最初はロボクイ
		gGetHoshikui[2]	= (int)EHoshikuiGetStasus.eHoshikuiGetPurchase;	// 最初はサンセイウサギ
		gGetHoshikui[3]	= (int)EHoshikuiGetStasus.eHoshikuiGetPurchase;	// 最初はドリトルパクラ

		// コスチューム
		gGetCostume	= new int[gCostumeKindMax];
		for( i = 0; i < gCostumeKindMax; i ++ ){
			gGetCostume[i]	= (int)ECostumeGetStasus.eCostumeGetNone;
		}
		gGetCostumeSuit	= new int[gCostumeSuitKindMax];
		for( i = 0; i < gCostumeSuitKindMax; i ++ ){
			gGetCostumeSuit[i]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetNone;
		}
		gGetCostumeSuit[6]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetPurchase;	// 最初は制服コスから開始

		// アイテム
		gItemInventory	= new int[gItemInventoryMax];
		for( i = 0; i < gItemInventoryMax; i ++ ){
			gItemInventory[i]	= 0;
		}

		// 未実装のものに印をつける
		SetNotImplemented();
	}

	//=============================================================================
	// ホシの所持数
	//=============================================================================
	public static int GetHoshiNumber(){
		return gGetHoshiNumber;
	}
	public static void SetHoshiNumber( int n ){
		gGetHoshiNumber = n;
	}

	//=============================================================================
	// 選択中のホシクイ
	//=============================================================================
	public static int GetHoshikui(){
		return gSelectedHoshikui;
	}
	public static void SetHoshikui( int n ){
		gSelectedHoshikui = n;
	}


	//=============================================================================
	// 選択中のコスチューム
	//=============================================================================
	public static int GetCostume(){
		return gSelectedCostume;
	}
	public static void SetCostume( int n ){
		gSelectedCostume = n;
	}

	/// <summary>
	/// Sets state st on each costume in suit n. Each of the suit's three item IDs other than -1 is
	/// searched in CostumeID, and if found that gGetCostume index receives st. Example: items {5,
	/// 9, -1} with CostumeID[7] == 9 set gGetCostume[7] and the index holding 5. An out-of-range n
	/// does nothing.
	/// </summary>
	public static void GetCostumeSuit( int n, ECostumeGetStasus st ){
		if( n < 0 || gCostumeSuitKindMax <= n )
			return;

		int		i;
		int[]	costumeId = new int[3];

		costumeId[0]	= instance.CostumeSuitItem1[n];
		costumeId[1]	= instance.CostumeSuitItem2[n];
		costumeId[2]	= instance.CostumeSuitItem3[n];
		
		for( int j = 0; j < 3; j ++ ){
			if( costumeId[j] == -1 )
				continue;

			i = 0;
			// Linear search; i ends at gCostumeKindMax when the ID is absent, which skips the
			// write below.
			for(;;++i){
				if( gCostumeKindMax <= i ){
					break;
				}
				if( instance.CostumeID[i] == costumeId[j] ){
					break;
				}
			}
			if( i != gCostumeKindMax ){
				gGetCostume[i]	= (int)st;	// st=cost_have or cost_purchase
			}
		}
		return;
	}

	//=============================================================================
	// アイテム所持数
	//=============================================================================
	public static int GetItemCount(){
		// Counts occupied slots, not distinct items, so two slots holding the same item count
		// twice.
		int hCount	= 0;
		for( int i = 0; i < gItemInventoryMax; i ++ ){
			if( gItemInventory[i] > 0 ){
				hCount ++;
			}
		}
		return hCount;
	}
	/// <summary>
	/// Stores n+1 in the first empty slot so item 0 differs from an empty slot; a full inventory is
	/// left unchanged.
	/// </summary>
	public static void AddItem( int n ){
		for( int i = 0; i < gItemInventoryMax; i ++ ){
			if( gItemInventory[i] == 0 ){
				gItemInventory[i]	= n+1;
				break;
			}
		}
	}
	
	/// <summary>
	/// Exchange sort into ascending stored values, so empty slots (0) end up at the front. Example:
	/// [3,0,1] becomes [0,3,1] and then [0,1,3].
	/// </summary>
	public static void SortItemInventory(){
		for( int i = 0; i < gItemInventoryMax-1; i ++ ){
			for( int j = i+1; j < gItemInventoryMax; j ++ ){
				if( gItemInventory[i] != 0 && gItemInventory[i] > gItemInventory[j] ){
					int		hItem = gItemInventory[i];
					gItemInventory[i] = gItemInventory[j];
					gItemInventory[j] = hItem;
				}
			}
		}
	}

	//=============================================================================
	//	スタミナ
	//=============================================================================
	public static int GainStamina( int n ){
		// n may be negative to spend stamina; the result is floored at 0 but not capped at
		// gStaminaMax, which only limits recovery in Update.
		gStamina = gStamina + n;
		if( gStamina < 0 )			gStamina = 0;
		return gStamina;
	}


	/// <summary>
	/// Returns the maximum only and changes nothing.
	/// </summary>
	public static int GainStaminaMax(){
		return gStaminaMax;
	}
	public static void SetStaminaMax( int n ){
		// Clamps to 1..999, e.g. 0 becomes 1 and 1500 becomes 999.
		if( n <= 0 )		n = 1;
		else if( n > 999 )	n = 999;
		gStaminaMax = n;
	}

	public static long GetStaminaLastRecoveryTime(){
		return gStaminaTime;
	}
	/// <summary>
	/// Restarts the recovery interval from now, dropping time accumulated toward the next point.
	/// </summary>
	public static void ResetStaminaRecoveryTime(){
		gStaminaTime = GetTime();
	}

	//
	// ゲームのスコア取得設定
	//
	public static int GetScore( int area, int stage ){
		// An out-of-range area or stage reads as 0, the same as an unplayed stage; SetScore
		// ignores such writes.
		if( area < 0 || gAreaNum <= area )	return 0;
		if( stage < 0 || gStageNum <= stage )	return 0;
		return gScore[area,stage];
	}
	public static void SetScore( int area, int stage, int n ){
		if( area < 0 || gAreaNum <= area )	return;
		if( stage < 0 || gStageNum <= stage )	return;
		gScore[area,stage]	= n;
	}

	//
	//	時刻関係
	//
	public static long GetTime(){
		// DateTime ticks are 100 ns, so dividing by 10,000 gives local-clock milliseconds; the
		// debug offset shifts every time-based feature at once.
		return System.DateTime.Now.Ticks / 10000 + hDebugAdditionalTime;
	}
	public static void SetAdditionalTime( long n ){
		// Offsets add up across calls and are not saved, so they last only until the app restarts.
		hDebugAdditionalTime	+= n;
	}


	//=============================================================================
	// 実績の取得
	//=============================================================================
	// ・解放しているエリア数
	public static int GetReleaseArea(){
		// Results pack achieved*10000 + total; here only the first 6 of gAreaNum areas count, so 3
		// released areas give 30006.
		int		j = 0;
		for( int i = 0; i < 6; i ++ ){
			if( gArea[i] > 0 )
				j ++;
		}
		return j*10000+6;
	}
	//・ステージクリアしたステージ数
	public static int GetNormalClearStage(){
		// Counts stages with a score above 0 in the first 6 areas; 10 such stages give 100036.
		int		j = 0;
		for( int y = 0; y < 6; y ++ ){
			for( int s = 0; s < 6; s ++ ){
				if( gScore[y,s] > 0 )
					j ++;
			}
		}
		return j*10000+36;
	}
	//・合格点以上を獲得したステージ数
	public static int GetPerfectClearStage(){
		int		j = 0;
		for( int y = 0; y < 6; y ++ ){
			for( int s = 0; s < 6; s ++ ){
				// StagePassingMark is flattened by area: with the default gStageNum of 6, area 2
				// stage 3 reads index 2*6+3 = 15.
				if( gScore[y,s] >= instance.StagePassingMark[y*gStageNum+s] ){
					j ++;
				}
			}
		}
		return j*10000+36;
	}
	//・ゲットしたホシクイ数／全てのホシクイ数（必須、隠し、サプライズ） 
	public static int GetHoshikuiGatheringCount(){
		int		j = 0;
		for( int i = 0; i < gHoshikuiKindMax; i ++ ){
			// Only Exsist and Favourite count as owned; Purchase is not counted.
			if( gGetHoshikui[i] == (int)EHoshikuiGetStasus.eHoshikuiGetExsist
			||  gGetHoshikui[i] == (int)EHoshikuiGetStasus.eHoshikuiFavourite
			){
				j ++;
			}
		}
		int		hNotImplement	= 0;
		for( int i = 0; i < gHoshikuiKindMax; i ++ ){
			if( gGetHoshikui[i] == (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist ){
				hNotImplement ++;
			}
		}
		// The total leaves out hidden entries, e.g. 5 owned with 7 hidden gives 5*10000 + 20 - 7 =
		// 50013.
		return j*10000+gHoshikuiKindMax-hNotImplement;
	}
	//・ゲットしたコスチューム数／全てのコスチューム数（サプライズ含む）
	public static int GetCostumeGatheringCount(){
		int		j = 0;
		for( int i = 0; i < gCostumeKindMax; i ++ ){
			if( gGetCostume[i] == (int)ECostumeGetStasus.eCostumeGetHave ){
				j ++;
			}
		}
		int		hNotImplement	= 0;
		for( int i = 0; i < gCostumeKindMax; i ++ ){
			if( gGetCostume[i] == (int)ECostumeGetStasus.eCostumeGetNoExsist ){
				hNotImplement ++;
			}
		}
		// Only Have counts as owned; entries marked NoExsist by SetNotImplemented drop out of the
		// total of 24.
		return j*10000+gCostumeKindMax-hNotImplement;
	}


	//
	// フラグの取得設定
	//
	public static int GetFlag( int n ){
		// An out-of-range read returns -9999999 so callers can tell it from a stored 0; SetFlag
		// ignores out-of-range writes.
		if( n < 0 || gFlagMax <= n )	return -9999999;
		return gFlag[n];
	}
	
	public static void SetFlag( int n, int num ){
		if( n < 0 || gFlagMax <= n )	return;
		gFlag[n]	= num;
	}
	
	
	//
	// 保存
	//
	public static void SaveGameData( ){
		// Writes a fixed binary layout that LoadGameData reads back field by field; a field added,
		// removed or reordered here must change there in the same position.
		gApplicationEndTime	= GetTime();

		// FileMode.Create replaces any existing file, so the whole state is rewritten on every
		// save.
		FileStream		stream = new FileStream(gGameDataFileName, FileMode.Create, FileAccess.Write);
		BinaryWriter	writer = new BinaryWriter(stream);

		// ret fills three reserved int slots, which the loader reads and discards.
		int		ret = 0;
	
		writer.Write(gVersion);
		writer.Write(gBGMVolume);
		writer.Write(gSEVolume);
		writer.Write(ret);
		writer.Write(ret);
		writer.Write(gStamina);
		writer.Write(gStaminaMax);
		writer.Write(ret);
		writer.Write(gSelectedHoshikui);
		writer.Write(gSelectedCostume);
		writer.Write(gGetHoshiNumber);
		writer.Write(gGetHoshiNumberTotal);
		writer.Write(gPlayingTimes);
		
		// Each array is preceded by its length so the reader knows how many values follow.
		writer.Write(gAreaNum);
		writer.Write(gStageNum);
		int	i;
		for( i = 0; i < gAreaNum; i ++ ){
			writer.Write(gArea[i]);
		}
		for( i = 0; i < gAreaNum; i ++ ){
			for( int j = 0; j < gStageNum; j ++ ){
				writer.Write(gScore[i,j]);
			}
		}
		writer.Write(gHoshikuiKindMax);
		for( i = 0; i < gHoshikuiKindMax; i ++ ){
			writer.Write(gGetHoshikui[i]);
		}
		writer.Write(gCostumeKindMax);
		for( i = 0; i < gCostumeKindMax; i ++ ){
			writer.Write(gGetCostume[i]);
		}
		writer.Write(gCostumeSuitKindMax);
		for( i = 0; i < gCostumeSuitKindMax; i ++ ){
			writer.Write(gGetCostumeSuit[i]);
		}

		// アイテム
		writer.Write(gItemInventoryMax);
		for( i = 0; i < gItemInventoryMax; i ++ ){
			writer.Write(gItemInventory[i]);
		}
		
		// フラグ
		writer.Write(gFlagMax);
		for( i = 0; i < gFlagMax; i ++ ){
			writer.Write(gFlag[i]);
		}

		// Folds the session time into the total and moves the session start forward by the same
		// amount, so the next save adds only time elapsed since this one.
		gApplicationTotalRunnningTime	+= gApplicationRunningTime;
		gApplicationBeginTime	+= gApplicationRunningTime;	// 加算済みの時間は次のセーブで数えない
		gApplicationRunningTime	= 0;
		writer.Write(gApplicationTotalRunnningTime);
		writer.Write(gApplicationDailyBonusTime);
		writer.Write(gApplicationStartTime);
		writer.Write(gApplicationEndTime);
		writer.Write(gStaminaTime);
	
		// Closing the writer flushes and closes the underlying stream.
		writer.Close();
		Debug.Log("SaveGameData.");
	}
	
	
	//
	//	読込
	//
	public static	void LoadGameData(){
		// Throws if the file does not exist; Start calls this only after File.Exists.
		FileStream		stream = new FileStream(gGameDataFileName , FileMode.Open, FileAccess.Read);
		BinaryReader	reader = new BinaryReader(stream);
		
		int	i;
		int	j;
		
		// The version is held in ver and stored into gVersion only after every read has completed.
		int		ver = reader.ReadInt32();
		gBGMVolume = reader.ReadDouble();
		gSEVolume = reader.ReadDouble();
		
		// Discards the reserved slots that SaveGameData writes as ret.
		int		ret = reader.ReadInt32();
		ret = reader.ReadInt32();
		
		gStamina = reader.ReadInt32();
		gStaminaMax = reader.ReadInt32();
		
		ret = reader.ReadInt32();
		gSelectedHoshikui	= reader.ReadInt32();
		gSelectedCostume	= reader.ReadInt32();
		gGetHoshiNumber		= reader.ReadInt32();
		gGetHoshiNumberTotal= reader.ReadInt32();
		gPlayingTimes		= reader.ReadInt32();
		
		// Counts are taken from the file, but values go into the arrays allocated by
		// InitializeGameData, which must be at least that long.
		gAreaNum			= reader.ReadInt32();
		gStageNum			= reader.ReadInt32();
		
		for( i = 0; i < gAreaNum; i ++ ){
			gArea[i]	= reader.ReadInt32();
		}
		for( i = 0; i < gAreaNum; i ++ ){
			for( j = 0; j < gStageNum; j ++ ){
				gScore[i,j]	= reader.ReadInt32();
			}
		}
		
		int	tmp;
		gHoshikuiKindMax	= reader.ReadInt32();
		for( i = 0; i < gHoshikuiKindMax; i ++ ){
			gGetHoshikui[i]	= reader.ReadInt32();
		}
		// Costume counts pass through tmp and are assigned after each loop; the loop bounds equal
		// those of the direct reads used for the other arrays.
		tmp	= reader.ReadInt32();
		for( i = 0; i < tmp; i ++ ){
			gGetCostume[i]	= reader.ReadInt32();
		}
		gCostumeKindMax		= tmp;
		tmp	= reader.ReadInt32();
		for( i = 0; i < tmp; i ++ ){
			gGetCostumeSuit[i]	= reader.ReadInt32();
		}
		gCostumeSuitKindMax	= tmp;

		gItemInventoryMax = reader.ReadInt32();
		for( i = 0; i < gItemInventoryMax; i ++ ){
			gItemInventory[i]	= reader.ReadInt32();
		}
		
		// フラグ
		gFlagMax = reader.ReadInt32();
		for( i = 0; i < gFlagMax; i ++ ){
			gFlag[i]	= reader.ReadInt32();
		}
	
		// gApplicationBeginTime and gApplicationRunningTime are not in the file, so session timing
		// keeps counting from this launch.
		gApplicationTotalRunnningTime	= reader.ReadInt64();
		gApplicationDailyBonusTime	= reader.ReadInt64();
		gApplicationStartTime		= reader.ReadInt64();
		gApplicationEndTime			= reader.ReadInt64();
		gStaminaTime				= reader.ReadInt64();

		gVersion = ver;
		reader.Close();
		Debug.Log("LoadGameData.");
		
		// Reapplies hidden entries and collection unlocks on top of the loaded states, so they
		// follow the current inspector tables and scores.
		SetNotImplemented();
	}
	
	
	//=============================================================================
	// 未実装のものに印をつける
	//=============================================================================
	public static void SetNotImplemented(){
		// ホシクイ
		int		i;
		int		j;
		
		// Rows 6 to 12 of both hoshikui condition tables list 1-based entries to hide, and 0 or
		// below means none; e.g. a value of 9 hides gGetHoshikui[8].
		for( i = 6; i < 13; i ++ ){
			j	= instance.HoshikuiGetConditions1[i];
			if( j > 0 )		gGetHoshikui[j-1]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
			j	= instance.HoshikuiGetConditions2[i];
			if( j > 0 )		gGetHoshikui[j-1]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
		}
		// These six entries are hidden regardless of the tables, overwriting any saved state.
		gGetHoshikui[4]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
		gGetHoshikui[11]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
		gGetHoshikui[12]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
		gGetHoshikui[14]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
		gGetHoshikui[15]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;
		gGetHoshikui[16]	= (int)EHoshikuiGetStasus.eHoshikuiGetNoExsist;

		// コス
		for( i = 6; i < 12; i ++ ){
			// Rows 6 to 11 of the suit tables name 1-based suits to hide in the same way.
			j	= instance.CostumeGetConditions1[i];
			if( j > 0 )		gGetCostumeSuit[j-1]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetNoExsist;
			j	= instance.CostumeGetConditions3[i];
			if( j > 0 )		gGetCostumeSuit[j-1]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetNoExsist;
		}
		
		// Passes hiding from each hidden suit on to its member costumes, so
		// GetCostumeGatheringCount leaves them out of the total.
		for( i= 0; i < gCostumeSuitKindMax; i ++ ){
			if( gGetCostumeSuit[i] == (int)ECostumeSuitGetStasus.eCostumeSuitGetNoExsist ){
				GetCostumeSuit( i, ECostumeGetStasus.eCostumeGetNoExsist );
			}
		}

		//---- コレクションによる開放 ----
		{
			// Rows 0 to 5 are per area, and j2 counts that area's stages with a score above 0.
			// Hiding runs first, so a hidden suit is no longer None and cannot be unlocked here.
			for( int i1 = 0; i1 < 6; i1 ++ ){
				int	j1 = instance.CostumeGetConditions1[i1];
				int	j3 = instance.CostumeGetConditions3[i1];
		
				int	j2 = 0;
				for( int k = 0; k < gStageNum; k ++ ){
					int		p = GetScore(i1,k);
					if( p > 0 )	j2 ++;
				}
				
				// Four cleared stages grant suit j3 and its costumes outright, e.g. scores
				// {5,3,0,2,7,0} give j2 = 4.
				if( j3 > 0 && gGetCostumeSuit[j3-1] == (int)ECostumeSuitGetStasus.eCostumeSuitGetNone && j2 >= 4 ){
					gGetCostumeSuit[j3-1]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetHave;
					GetCostumeSuit( j3-1, ECostumeGetStasus.eCostumeGetHave );
				}
				// Three cleared stages make suit j1 purchasable; only suits still at None change,
				// so owned suits are not downgraded.
				if( j1 > 0 && gGetCostumeSuit[j1-1] == (int)ECostumeSuitGetStasus.eCostumeSuitGetNone && j2 >= 3 ){
					gGetCostumeSuit[j1-1]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetPurchase;
				}
			}
			
			// Keeps suit 6 purchasable, matching the InitializeGameData default, unless a save or
			// this pass has already changed it.
			if( gGetCostumeSuit[6]	== (int)ECostumeSuitGetStasus.eCostumeSuitGetNone )
				gGetCostumeSuit[6]	= (int)ECostumeSuitGetStasus.eCostumeSuitGetPurchase;
		}

		
		return;
	}
}
