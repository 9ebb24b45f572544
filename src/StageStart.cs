/*
 * Fills the stage intro panel with the stage number, target count and high score, then runs its
 * countdown. When the Player reaches the ready state, it fires the Animator trigger; after
 * startTime it sets the player moving and starts BGM 1; after a further deadTime it destroys this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージスタート時のアニメーション処理
/// </summary>
public class StageStart : MonoBehaviour {

	//ゲーム開始ムービー用
	private GameObject playerObj;
	private Player player;
	private bool startFlg;				//Playerがゲーム開始可能の状態のみ処理するため
	public float startTime = 4.5f;		//ゲーム開始ムービー時間
	public float deadTime = 2.0f;		//ゲーム開始後に破棄するまでの時間

	// Use this for initialization
	void Start () {
		playerObj = GameObject.FindGameObjectWithTag("Player");
		player = playerObj.GetComponent<Player>();
		startFlg = true;

		//ステージ番号の表示
		Text textStageNo = transform.FindChild("Text").GetComponent<Text>();
		textStageNo.text = "Stage " + GlobalObject.gSelectedArea + "-" + GlobalObject.gSelectedStage;
		
		//目標通過枚数表示
		Text textStageStartEffectTargetNum = transform.FindChild("StartEffectTarget/StartEffectTargetNum").GetComponent<Text>();
		GlobalObject globalObject = GameObject.Find("GameData").GetComponent<GlobalObject>();
		// Index is area-major: with gStageNum 6, area 2 stage 3 gives (2-1)*6+3-1 = 8.
		textStageStartEffectTargetNum.text = "" + globalObject.StagePassingMark[(GlobalObject.gSelectedArea - 1)*GlobalObject.gStageNum + GlobalObject.gSelectedStage - 1];
		
		//ハイスコア表示
		Text textStageStartEffectHighNum = transform.FindChild("StartEffectHigh/StartEffectHighNum").GetComponent<Text>();
		textStageStartEffectHighNum.text = "" + GlobalObject.GetScore(GlobalObject.gSelectedArea - 1, GlobalObject.gSelectedStage - 1);
	}

	// Update is called once per frame
	void Update () {
		//ゲーム開始処理：3・2・1「GO!」ムービー
		if(startFlg && player.getStatus() == Player.EGameState.eReady){
			// Clearing the flag makes the trigger fire only on the first ready frame. With the
			// defaults, the object lives 6.5 seconds from that frame.
			startFlg = false;

			//ゲーム開始ムービー
			GetComponent<Animator>().SetTrigger("Play");
			Invoke("StartGame",startTime);
		}
	}

	// ゲーム開始処理
	void StartGame(){
		//プレイヤー移動開始
		if (player) {
			// Skipped if the Player has been destroyed, but Dead is still scheduled.
			player.changeStatus (Player.EGameState.eMove);
			SoundManager.instance.PlayBGM(1);
		}
		//ムービー終了
		Invoke("Dead",deadTime);
	}

	void Dead(){
		Destroy(gameObject);
	}
}
