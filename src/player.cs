/*
 * Runs the player character of a stage: it moves sideways on its own, jumps on a tap, and reacts
 * to springs, reflectors, speed floors, balloons, stumbles, falls and the goal. Start builds the
 * game UI, dresses the model in the chosen character and costume sprites, wires the sound sources
 * and chooses between the tutorial and the start jingle. The gameState field is the shared state
 * that Update, FixedUpdate, the collision and trigger handlers and the public methods such as
 * springJump all read and write, and most of them return early in the tutorial, ready, knockback,
 * down and retry states. Update handles the back key, input and the star gauge, FixedUpdate
 * applies running speed, fall detection, jump phases and boost decay, and CollisionGround detects
 * landings and being stuck in place. Reaching the goal, or either force-clear method, stores stars
 * and scores in GlobalObject and saves, and FixedUpdate then counts goalCount down before loading
 * the Result scene additively.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Anima2D;

/// <summary>
/// Start looks up a Rigidbody2D, a CircleCollider2D, at least six AudioSource components and the
/// child objects Model and JumpEffect on this object.
/// </summary>
public class Player : MonoBehaviour
{
	private Text Number;                            // ほし取得数表示要UIのText
	private Slider HoshiSlider;                     // ほし取得数を示すスライダー
	private Vector3 oldPos;                         // 位置が変化してない場合、転んだ扱いとするため古い位置を取得する

	public int knockBackCountMax = 120;             // 転んだ場合へのリスポーンまでの時間の最大値

	public int stumbleCount = 16;					// つまずいた場合の減速時間
	public float stumblePowerX = 8f;				// つまずいた場合の横方向への進入速度（p/s）
	public float stumblePowerY = 2f;				// つまずいた場合の縦方向への進入速度（p/s）

	/// <summary>
	/// Starts at knockBackCountMax and drops once per ground-contact callback in which the position
	/// is exactly unchanged. Reaching zero causes a knockback, and any movement resets it to
	/// knockBackCountMax.
	/// </summary>
	private int knockBackCount;                     // 転んだ場合へのリスポーンまでの時間のカウント
	private float knockBackTime;                    // ノックバックを始めた時に地面に接触したときのため、Time.timeを記録しておく

	private float KNOCKBACK_INTERVAL = 0.25f;       // ノックバックの余剰時間

	public float jumpForce = 20f;                   // ジャンプした場合の初速度（p/s）
	public float moveSpeed = 5f;                    // 走るスピード （p/s）
	public float direction = 1f;					// キャラクターの左右移動

	private Rigidbody2D rb2D;                       // 変化成分：Y座標、 維持成分：X座標
	private CircleCollider2D myCCol;
	/// <summary>
	/// Set to 15 when a star is touched and lowered once per FixedUpdate. While it is positive,
	/// jump() also accepts taps in eJumpUp and eJumpDown.
	/// </summary>
	private int jumpTime;							// ほしを取った後のジャンプ猶予時間

	private Text hoshiGetNum;     // ほし取得数表示要UIのText

	private int hoshiGetNumber = 0;					// ほし取得数
	/// <summary>
	/// Added to moveSpeed to give the running speed. FixedUpdate lowers it by moveSpeedReduce each
	/// step while moveSpeedCount is above zero, and never below 0.
	/// </summary>
	private float moveSpeedPower = 0f;				// 加速床等による増減速
	private float moveSpeedReduce = 0f;				// 増減速の減衰率
	public int moveSpeedCount = 0;					// 増減速時間
	public int loop = 0;							// 何ステージ目か

	private Animator		anim;
	private GameObject GameUI;
	private GameObject GameUIInst;

	public EGameState gameState;
	private bool ClearFlag = false;

	public RectTransform Tutorial1;
	private RectTransform Tutorial1Inst;
	public RectTransform Tutorial2;
	private RectTransform Tutorial2Inst;
	public RectTransform ForceClear;
	private RectTransform ForceClearInst;
	private RectTransform ForceNormalClearInst;

	private string[] costumePartsName;

	public GameObject hoshiLoseEffect;
	private ParticleSystem jumpEffect;
	/// <summary>
	/// Saved in Start. The particle system stays enabled, and jumps are shown or hidden by swapping
	/// its rate between this value and zero.
	/// </summary>
	private ParticleSystem.MinMaxCurve jumpEffectEmissionRate;
	/// <summary>
	/// True while the saved rate is applied. Update uses it so that the rate is written only when
	/// the state enters or leaves a jump state.
	/// </summary>
	private bool JumpEffectIsPlay = false;
	public GameObject GroundJumpEffect;
	public GameObject FloatJumpEffect;

	public GameObject AdMob;
	private GameObject AdMobInst;

	public AudioClip jumpSE;
	public AudioClip getSE;
	public AudioClip openSE;
	public AudioClip springSE;
	public AudioClip goalJingle;
	public AudioClip startJingle;
	private AudioSource sound01;
	private AudioSource sound02;
	private AudioSource sound03;
	private AudioSource sound04;
	private AudioSource sound05;
	private AudioSource sound06;

	public enum EGameState
	{
		eTutorial,		// チュートリアル表示中
		eReady,			// スタートジングル鳴り中
		eMove,
		eWait,
		eKnockBack,
		eDown,
		eJumpUp,
		eHighJumpUp,	// バネバイバイシーン用
		eJumpDown,
		eRetryGame,
		eStageClear
	};

	private Camera MainCamera;
	private int groundLayerMask;
	private int FallCount;
	/// <summary>
	/// FixedUpdate only starts a fall after FallCount passes this limit, so short gaps under the
	/// ground ray do not count as falling.
	/// </summary>
	private int FALL_COUNT_LIMIT = 5;			// 空中でジャンプするまでのカウント　当たり判定の際の下向きの空間を無限に維持するため

	private bool testBool;
	/// <summary>
	/// WakeUpCor and WakeUpStopCor are started together, and each one stops the other when it
	/// finishes.
	/// </summary>
	private Coroutine WakeUpCor;
	private Coroutine WakeUpStopCor;

	// Use this for initialization
	void Start()
	{
		// Resets the run's star count and speed boost and pushes the zero count to GlobalObject
		// before any star can be taken.
		ClearFlag = false;
		hoshiGetNumber = 0;
		GlobalObject.SetHoshiNumber(hoshiGetNumber);

		moveSpeedPower = 0f;
		moveSpeedCount = 0;

		// 位置を覚える
		oldPos = transform.position;
		knockBackCount = knockBackCountMax;
		rb2D = GetComponent<Rigidbody2D>();
		// The character already runs at moveSpeed to the right on the first frame.
		rb2D.velocity = new Vector2(moveSpeed, 0);
		myCCol = GetComponent<CircleCollider2D>();
		groundLayerMask = LayerMask.GetMask("ColliderMap");

		// ジャンプエフェクトの取得
		jumpEffect = transform.FindChild("JumpEffect").GetComponent<ParticleSystem>();
		// Stores the configured emission rate and then sets it to zero, so nothing is emitted
		// until Update sees a jump state.
		ParticleSystem.EmissionModule m = jumpEffect.emission;
		m.enabled = true;
		jumpEffectEmissionRate = m.rate;
		ParticleSystem.MinMaxCurve c = new ParticleSystem.MinMaxCurve (0f);
		m.rate = c;

		// カメラ取得
		MainCamera = (FindObjectOfType(typeof(CameraControl)) as CameraControl).gameObject.GetComponent<Camera>();

		// ゲーム画面UIの生成
		GameUI = (GameObject)Resources.Load("Prefabs/GameCanvas");
		GameUIInst = (GameObject)Instantiate(GameUI, new Vector3(0f, 0f, 0f), Quaternion.identity);

		// 広告の取得
		if (GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagAdvertiseRemove) == 0) {
			AdMobInst = (GameObject)Instantiate(AdMob, new Vector3(0f, 0f, 0f), Quaternion.identity);
		}

		// ユーザーインターフェースの取得
		Number = GameObject.Find("Num").GetComponent<Text>();
		// hoshiGetNum and Number point to the same Text component.
		hoshiGetNum = Number.GetComponent<Text>();          // ほし取得数
		hoshiGetNum.text = "0";
		HoshiSlider = GameUIInst.GetComponentInChildren<Slider>();
		HoshiSlider.value = 0;

		// キャラクターの衣装を読み込む
		string path = string.Format("Sprites/Character/Character{0:D3}", GlobalObject.instance.HoshikuiResID[GlobalObject.GetHoshikui()]);
		Debug.Log(path);
		Sprite[] charaSprites = Resources.LoadAll<Sprite>(path);
		SpriteRenderer[] srs = GetComponentsInChildren<SpriteRenderer>();
		// Each renderer takes the loaded sprite whose name equals the renderer's object name;
		// renderers with no match keep their current sprite.
		foreach (SpriteRenderer spr in srs) {
			Sprite chr = Array.Find(charaSprites,
				delegate(Sprite sprite)
				{
					return sprite.name.Equals(spr.name);
				});
			if (chr != null) {
				spr.sprite = chr;
			}
		}
		SpriteMeshInstance[] sms = GetComponentsInChildren<SpriteMeshInstance>();
		foreach (SpriteMeshInstance spm in sms) {
			Sprite chr = Array.Find(charaSprites,
				delegate(Sprite sprite)
				{
					return sprite.name.Equals(spm.name);
				});
			if (chr != null) {
				spm.spriteMesh.sprite = chr;
			}
		}
		if (GlobalObject.gSelectedHoshikui == 2) {		// 特定のキャラクターの場合のみ小さくする
			transform.FindChild("Model").transform.localScale = new Vector3(0.275f, 0.275f, 1.0f);
		}

		// Every costume part starts fully transparent, so parts that the chosen costume does not
		// supply stay hidden.
		costumePartsName = new string[] 	{	"cloth_Costume",
												"clothL_Costume",
												"clothR_Costume",
												"neck_Costume",
												"hold_Costume_L",
												"hold_Costume_R",
												"shoesL_Costume",
												"shoesR_Costume",
												"mant_Costume",
												"waist_Costume",
												"hut_Costume" };
		foreach (string csn in costumePartsName) {
			SpriteRenderer sr = Array.Find (srs,
				delegate(SpriteRenderer SpriteRenderer)
				{
					return SpriteRenderer.name.Equals(csn);
				});
			if (sr != null) {
				sr.color = new Color(0f, 0f, 0f, 0f);
			}
			SpriteMeshInstance smi = Array.Find (sms,
				delegate(SpriteMeshInstance SpriteMeshInstance)
				{
					return SpriteMeshInstance.name.Equals(csn);
				});
			if (smi != null) {
				smi.color = new Color(0f, 0f, 0f, 0f);
			}
		}

		// 衣装を着る
		if (GlobalObject.GetCostume() >= 0) {
			path = string.Format("Sprites/Costume/Costume{0:D3}", GlobalObject.instance.CostumeResID[GlobalObject.GetCostume()]);
			Sprite[] cos = Resources.LoadAll<Sprite>(path);
			bool changeOrder = false;
			if (GlobalObject.instance.CostumeResID[GlobalObject.GetCostume()] == 103 || GlobalObject.instance.CostumeResID[GlobalObject.GetCostume()] == 104 ||GlobalObject.instance.CostumeResID[GlobalObject.GetCostume()] == 107) {		// 帽子を被って現れる衣装は飛行機が前に出ないように対処
				changeOrder = true;
			}
			foreach (Sprite cst in cos) {
				SpriteRenderer sr = Array.Find (srs,
					delegate(SpriteRenderer SpriteRenderer)
					{
						return SpriteRenderer.name.Equals(cst.name);
					});
				if (sr != null) {
					sr.sprite = cst;
					sr.color = new Color(1f, 1f, 1f, 1f);
				}
				SpriteMeshInstance smi = Array.Find (sms,
					delegate(SpriteMeshInstance SpriteMeshInstance)
					{
						return SpriteMeshInstance.name.Equals(cst.name);
					});
				if (smi != null) {
					smi.spriteMesh.sprite = cst;
					smi.color = new Color(1f, 1f, 1f, 1f);
					// For the three costume IDs checked above, the hat is drawn at sorting order
					// 6; for all others it is drawn at 2.
					if (cst.name == "hut_Costume") {
						if (changeOrder) {
							smi.sortingOrder = 6;
						} else {
							smi.sortingOrder = 2;
						}
					}
				}
			}
		}

		// アニメーションスクリプトの取得
		anim = transform.FindChild("Model").GetComponent<Animator>();

		// サウンドの読み込み
		AudioSource[] audios = this.GetComponents<AudioSource>();
		// The AudioSource components are taken by position, so their order on the object decides
		// which clip each one plays.
		sound01 = audios[0];	sound01.clip = jumpSE;
		sound02 = audios[1];	sound02.clip = getSE;
		sound03 = audios[2];	sound03.clip = openSE;
		sound04 = audios[3];	sound04.clip = springSE;
		sound05 = audios[4];	sound05.clip = goalJingle;
		sound06 = audios[5];	sound06.clip = startJingle;

		// 音量の設定
		sound01.volume = (float)GlobalObject.gSEVolume;
		sound02.volume = (float)GlobalObject.gSEVolume;
		sound03.volume = (float)GlobalObject.gSEVolume;
		sound04.volume = (float)GlobalObject.gSEVolume;
		sound05.volume = (float)GlobalObject.gSEVolume;
		sound06.volume = (float)GlobalObject.gSEVolume;

		// リタイアラインとの当たり判定をなくす
		GameObject[] bottomLine = GameObject.FindGameObjectsWithTag("BottomLine");
		foreach (GameObject bl in bottomLine) {
			bl.GetComponent<Collider2D>().isTrigger = true;
		}

		// チュートリアルへ
		int TutorialDisjoint1 = GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1);
		if (TutorialDisjoint1 == 0) {
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1, 1);		// チュートリアル１開始
			TutorialDisjoint1 = 1;
		}
		int TutorialDisjoint2 = GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2);
		if (TutorialDisjoint2 == 0) {
			int area  = GlobalObject.gSelectedArea;
			int stage = GlobalObject.gSelectedStage;
			// Tutorial 2 is only queued on the listed area and stage pairs, for example area 1,
			// stage 5.
			if ((area == 1 && (stage == 5 || stage == 6)) // チュートリアル２開始　バネ回か空飛ぶ仕掛けステージ
				|| (area == 2 && (stage == 1 || stage == 3 || stage == 4 || stage == 5))) {
				GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2, 1);
				TutorialDisjoint2 = 1;
			}
		}

		// With either tutorial pending, the jingle and the ready state wait until UpdateTutorial
		// finishes.
		if (TutorialDisjoint1 == 1 || TutorialDisjoint2 == 1) {
			gameState = EGameState.eTutorial;
		} else {
			sound06.PlayOneShot(sound06.clip);
			gameState = EGameState.eReady;		// はじめにジングル→走る
		}
	}

	/// <summary>
	/// Runs once per frame while in eTutorial. A flag of 1 shows its panel and becomes 2, and a
	/// flag of 3 becomes 4. This method leaves a value of 2 alone, so the game waits there.
	/// Tutorial 2 is only looked at after flag 1 reaches 4. The jingle plays and eReady begins once
	/// flag 1 is 4 and flag 2 is 0 or 4.
	/// </summary>
	private void UpdateTutorial() {
		int TutorialDisjoint1 = GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1);
		int TutorialDisjoint2 = GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2);
		if (TutorialDisjoint1 == 1) {
			Tutorial1Inst = Instantiate(Tutorial1);
			Tutorial1Inst.SetParent(GameUIInst.transform, false);
			Tutorial1Inst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1, 2);
			return;
		} else if (TutorialDisjoint1 == 3) {
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction1, 4);
			return;
		}
		if (TutorialDisjoint1 < 4) {
			return;
		}
		
		if (TutorialDisjoint2 == 1) {
			Tutorial2Inst = Instantiate(Tutorial2);
			Tutorial2Inst.SetParent(GameUIInst.transform, false);
			Tutorial2Inst.gameObject.SetActive(true);
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2, 2);
			return;
		} else if (TutorialDisjoint2 == 3) {
			GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagFirstAction2, 4);
			return;
		}
		
		if (TutorialDisjoint1 == 4) {
			if (TutorialDisjoint2 == 0 || TutorialDisjoint2 == 4) {
				sound06.PlayOneShot(sound06.clip);
				gameState = EGameState.eReady;		// はじめにジングル→走る
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Android・PCのみ　端末のハードウェアのバックキーが押されたら終了
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer) {
			// Saves the game before quitting so that progress is not lost.
			if (Input.GetKey (KeyCode.Escape)) {
				// ゲームデータの保存
				GlobalObject.SaveGameData ();
				// アプリケーションの終了
				Application.Quit ();
				return;
			}
		}

		// チュートリアル中
		if (gameState == EGameState.eTutorial) {
			UpdateTutorial();
			return;
		}

		// 着地前にジャンプエフェクトを再生する
		if (!JumpEffectIsPlay) {
			if (gameState == EGameState.eJumpUp || gameState == EGameState.eHighJumpUp || gameState == EGameState.eJumpDown) {
				ParticleSystem.EmissionModule p = jumpEffect.emission;
				p.rate = jumpEffectEmissionRate;
				JumpEffectIsPlay = true;
			}
		}
		else if (gameState != EGameState.eJumpUp && gameState != EGameState.eHighJumpUp && gameState != EGameState.eJumpDown) {
			ParticleSystem.EmissionModule p = jumpEffect.emission;
			ParticleSystem.MinMaxCurve c = new ParticleSystem.MinMaxCurve (0f);
			p.rate = c;
			JumpEffectIsPlay = false;
		}

		// Turns the 1-based area and stage into a flat index; with 6 stages per area, area 2,
		// stage 3 gives 8.
		int stageCnt = (GlobalObject.gSelectedArea - 1) * GlobalObject.gStageNum + GlobalObject.gSelectedStage - 1;
		float mark = GlobalObject.instance.StagePassingMark[stageCnt];
		// mark is a float, so the division is fractional; 3 stars with a pass mark of 10 sets the
		// slider to 0.3.
		HoshiSlider.value = hoshiGetNumber / mark;		// 最大値からゲージを設定

		// 操作制御
		if (gameState == EGameState.eKnockBack
			|| gameState == EGameState.eDown
			|| gameState == EGameState.eRetryGame
			|| gameState == EGameState.eReady
			|| ClearFlag == true) {
			return;
		}
		// A tap only reaches jump() outside the blocked states and before the stage is cleared.
		if (Input.GetMouseButtonDown(0)) {
			jump ();
		}
	}

	void FixedUpdate()
	{
		// Physics movement is frozen in these states, and knockback and down motion is left to the
		// rigidbody and the wake-up coroutines.
		if (gameState == EGameState.eTutorial
		    || gameState == EGameState.eRetryGame
		    || gameState == EGameState.eReady
		    || gameState == EGameState.eKnockBack
		    || gameState == EGameState.eDown) {
			return;
		}

		// 移動・ジャンプアニメーション
		float speed = moveSpeed + moveSpeedPower;

		// goalCount counts down one per physics step after clearing. It equals 0 only once, so
		// Result is loaded a single time, and then it goes negative.
		if (gameState == EGameState.eStageClear || ClearFlag) {
			goalCount--;
			if (goalCount == 0) {
				SceneManager.LoadScene ("Result", LoadSceneMode.Additive);
				GameUIInst.SetActive(false);
			}
		}

		// 移動処理
		if (Mathf.Abs (rb2D.velocity.x) < speed && gameState != EGameState.eWait && goalCount >= 0) {
			anim.SetFloat ("MoveSpeed", Mathf.Abs (rb2D.velocity.x));
			rb2D.velocity = new Vector2 (speed * direction, rb2D.velocity.y);
		}

		// 着地してなかったら落下アニメーションへ
		if (gameState == EGameState.eMove) {
			RaycastHit2D hit = Physics2D.Raycast (transform.position, Vector2.down, 0.3f, groundLayerMask);
			// FallCount is checked before it is raised, so from 0 the fall starts on the seventh
			// miss in a row, once the count has reached 6.
			if (hit.collider == null) {
				// FallCount must exceed FALL_COUNT_LIMIT on consecutive physics steps with no
				// ground under the 0.3 ray before the fall starts; ground under the ray resets it.
				if (FallCount > FALL_COUNT_LIMIT) {
					gameState = EGameState.eJumpDown;
					anim.SetFloat ("JumpSpeed", rb2D.velocity.y);
					anim.SetTrigger ("FallJumpTrigger");
					anim.SetBool ("LandingTrigger", false);
					FallCount = 0;
				}
				FallCount++;
			}
			else {
				FallCount = 0;
			}
		}

		// ほしを獲得したとき歩くモーションから移行するようにする
		if (gameState == EGameState.eStageClear) {
			// Animator layer 3 is checked, and the move trigger is sent only if that layer is not
			// already walking or swimming.
			if (anim.GetCurrentAnimatorStateInfo (3).fullPathHash != Animator.StringToHash ("Base Layer.Move.Walk") && anim.GetCurrentAnimatorStateInfo (3).fullPathHash != Animator.StringToHash ("Base Layer.Move.Character_Swim")) {
				anim.SetTrigger ("MoveTrigger");
			}
		}

		if (jumpTime > 0) { jumpTime--; }

		// 上向きに進入してたアニメーションスピードを下向きに切り替える指令
		if (gameState == EGameState.eJumpUp || gameState == EGameState.eHighJumpUp) {
			anim.SetFloat ("JumpSpeed", rb2D.velocity.y);
			if (rb2D.velocity.y < 0) {
				gameState = EGameState.eJumpDown;
			}
		}

		// 下向きに進入してたアニメーションスピードを更新
		if (gameState == EGameState.eJumpDown) {
			anim.SetFloat ("JumpSpeed", rb2D.velocity.y);
			// A jump that is still in the air when the goal is touched changes to eStageClear
			// here.
			if (ClearFlag) {
				gameState = EGameState.eStageClear;
			}
		}

		// 加速床・滑り台効果減衰
		if (moveSpeedCount > 0) {
			moveSpeedCount--;
			moveSpeedPower -= moveSpeedReduce;
			if (moveSpeedPower < 0) {
				moveSpeedPower = 0f;
			}
		}
	
	}

	// ジャンプ
	private void jump()
	{
		// 着地時ジャンプ指令
		// 地上ジャンプ中に追加ジャンプ
		if (gameState == EGameState.eMove
			|| gameState == EGameState.eWait
			|| jumpTime > 0 && (gameState == EGameState.eMove
			                                   || gameState == EGameState.eWait
			                                   || gameState == EGameState.eJumpUp
			                                   || gameState == EGameState.eJumpDown)) {
			// Because && binds tighter than ||, a ground jump needs eMove or eWait, while an air
			// jump needs jumpTime > 0 and eJumpUp or eJumpDown. eHighJumpUp after a spring never
			// accepts a jump. The ground or air state chosen here decides which effect and trigger
			// are used.
			if (gameState == EGameState.eMove || gameState == EGameState.eWait) {
				GameObject je = Instantiate(GroundJumpEffect);
				je.transform.position = transform.position;
			} else {
				GameObject je = Instantiate(FloatJumpEffect);
				je.transform.position = transform.position;
			}
			if (gameState == EGameState.eMove || gameState == EGameState.eWait) {
				anim.SetTrigger ("JumpTrigger");
				anim.SetBool ("LandingTrigger", false);
			} else {
				anim.SetTrigger ("FloatJumpTrigger");
				anim.SetBool ("LandingTrigger", false);
			}
			// The animator gets the launch speed directly, since the rigidbody velocity is only
			// set below.
			anim.SetFloat ("JumpSpeed", jumpForce);

			gameState = EGameState.eJumpUp;
			rb2D.velocity = new Vector2 (rb2D.velocity.x, jumpForce);
			sound01.PlayOneShot(sound01.clip);
		}
	}

	// 入力中に動かない
	private void jumpStop()
	{
		// Only acts while the player is rising: it stops the upward speed and moves the state to
		// eJumpDown.
		if (rb2D.velocity.y > 0) {
			rb2D.velocity = new Vector2 (rb2D.velocity.x, 0);
			gameState = EGameState.eJumpDown;
		}
	}

	/// <summary>
	/// Sets eDown and stops the body, then waits until layer 3 reaches the damage idle state or 3
	/// seconds pass. After a further 0.1 s it wakes the player and restores eMove, unless a retry
	/// or clear has taken over in the meantime.
	/// </summary>
	private IEnumerator WakeUpPlayer()
	{
		gameState = EGameState.eDown;
		anim.SetTrigger("DownTrigger");
		rb2D.velocity = Vector2.zero;
		float wakeUpTime = Time.time;
		while(anim.GetCurrentAnimatorStateInfo(3).fullPathHash != Animator.StringToHash("Base Layer.Damage.Character_Idle") && (wakeUpTime + 3.0f) > Time.time) {
			yield return 0;
		}
		yield return new WaitForSeconds(0.1f);
		anim.SetTrigger ("WakeupTrigger");
		if (gameState != EGameState.eRetryGame && gameState != EGameState.eStageClear) {
			gameState = EGameState.eMove;
		}
		StopCoroutine (WakeUpStopCor);
    }

	/// <summary>
	/// WakeUpPlayer runs up to its first yield at once and sets eDown. Later ground contacts in
	/// CollisionGround therefore no longer match eKnockBack and cannot start a second pair.
	/// </summary>
	private void StartWakeUpPlayer()
	{
		WakeUpCor = StartCoroutine(WakeUpPlayer());
		WakeUpStopCor = StartCoroutine(StopWakeUpPlayer());
	}

	private IEnumerator StopWakeUpPlayer()
	{
		// Polls each frame. As soon as the state leaves eDown and eKnockBack, for example because
		// a fall started a retry, it stops the wake-up coroutine and clears both animator
		// parameters.
		while (gameState == EGameState.eDown || gameState == EGameState.eKnockBack) {
			yield return 0;
		}
		StopCoroutine (WakeUpCor);
		anim.SetBool("DownTrigger", false);
		anim.SetBool ("WakeupTrigger", false);
	}

	// ほし獲得
	public void eatHoshi()
	{
		// The count is kept in three places: this field, the UI text and GlobalObject.
		hoshiGetNumber++;
		hoshiGetNum.text = hoshiGetNumber.ToString();   // 数UIに数を表示
		sound02.PlayOneShot(sound02.clip);
		GlobalObject.SetHoshiNumber(hoshiGetNumber);
	}

	// ほし喪失
	public void loseHoshi()
	{
		// At zero stars nothing happens: no sound, no effect and no negative count.
		if (hoshiGetNumber > 0) {
			hoshiGetNumber--;
			hoshiGetNum.text = hoshiGetNumber.ToString ();
			sound02.PlayOneShot(sound02.clip);
			GlobalObject.SetHoshiNumber(hoshiGetNumber);
			GameObject i = Instantiate(hoshiLoseEffect);
			i.transform.position = transform.position + new Vector3(0f, 0.5f, 0f);
			Rigidbody2D i_rb2D = i.GetComponent<Rigidbody2D>();
			// The lost star flies up and backwards, against the direction the character faces.
			i_rb2D.velocity = new Vector2(2.89f * -direction, 9.33f);
			i_rb2D.angularVelocity = 60f;
		}
	}

	// バネ反発
	public void springJump(float force)
	{
		anim.SetTrigger ("JumpTrigger");
		anim.SetBool ("LandingTrigger", false);
		// eHighJumpUp is left out of jump()'s air-jump check, so a spring launch cannot be
		// extended by a tap.
		gameState = EGameState.eHighJumpUp;
		rb2D.velocity = new Vector2 (rb2D.velocity.x, force);
		sound04.PlayOneShot(sound04.clip);
	}

	// 反射版踏んだ 上向きに進む角度
	public void forceReflection (float force)
	{
		float speedX = rb2D.velocity.x;
		float speedY = rb2D.velocity.y;
		// Each velocity part is raised to at least 3 in size and keeps its sign, with 0 becoming
		// +3. This way a slow or flat approach still bounces off.
		if (Mathf.Abs (speedX) < 3) {
			if (speedX < 0f) {
				speedX = -3;
			} else {
				speedX = 3;
			}
		}
		if (Mathf.Abs (speedY) < 3) {
			if (speedY < 0f) {
				speedY = -3;
			} else {
				speedY = 3;
			}
		}

		anim.SetTrigger ("JumpTrigger");
		anim.SetBool ("LandingTrigger", false);
		gameState = EGameState.eJumpUp;
		// The bounce is the reversed velocity scaled by force. If it points more than 45 degrees
		// away from straight up, it is turned to the 45-degree diagonal on the same side and keeps
		// its length. For example, (5, -1) with force 1 gives (-5, 3), about 59 degrees from up,
		// which becomes about (-4.12, 4.12).
		Vector2 v = new Vector2 (speedX * -1 * force, speedY * -1 * force);
		if (Vector2.Angle (v, Vector2.up) > 45) {
			if (v.x > 0) {
				v = new Vector2 (0.7071f, 0.7071f) * v.magnitude;
			} else {
				v = new Vector2 (-0.7071f, 0.7071f) * v.magnitude;
			}
		}
		rb2D.velocity = v;
		sound04.PlayOneShot(sound04.clip);
	}

	// 加速床踏んだ
	public void forceAccelator (float spd, int cnt)
	{
		// The boost falls in a straight line to zero over cnt physics steps. With cnt 0,
		// FixedUpdate never lowers it.
		moveSpeedPower = spd;
		moveSpeedCount = cnt;
		moveSpeedReduce = spd / cnt;
	}

	// 風船がからだ
	public void attach()
	{
		// eWait stops the horizontal drive in FixedUpdate, but jump() still accepts taps in this
		// state.
		gameState = EGameState.eWait;
	}

	// 風船からほどける
	public void off()
	{
		anim.SetTrigger ("MoveTrigger");
		gameState = EGameState.eMove;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// Once a retry or clear has started, further contacts in the same step are ignored.
		if (gameState == EGameState.eRetryGame || ClearFlag == true) {
			return;                     // 複数の当たり判定の中で、ゴール判定より前の当たり判定が１ステップより先にＥｎｔｅｒされるため、ゴール判定より後の当たり判定をはじく
		}

		if (col.gameObject.CompareTag ("GoalPoint")) {
			ClearFlag = true;                   // 接触したのである
			// Turning the goal collider into a trigger stops it from pushing the character back.
			col.collider.isTrigger = true;      // 接触コライダーはトリガーに切り替え
            gameState = EGameState.eStageClear;           // コントロール切り替え
			SoundManager.instance.StopBGM();	// BGM止めて
			sound05.PlayOneShot(sound05.clip);

			GlobalObject.gGetHoshiNumberTotal += hoshiGetNumber;
			GlobalObject.gPlayingTimes++;
			
			int area = GlobalObject.gSelectedArea;
			int stage = GlobalObject.gSelectedStage;
			
			int score = GlobalObject.GetScore(area - 1, stage - 1);
			// Both the stored best score and this run's stars are graded 0, 1 or 2 against the
			// stage's pass mark.
			int mark = GlobalObject.instance.StagePassingMark[(area - 1) * GlobalObject.gStageNum + stage - 1];

			// スコアマークを設定するための判定。
			int scoreStageClearMark, scoreGetHoshiMark;		// ステージクリア判定と星獲得判定
			if (score == 0) {		// クリアしていない
				scoreStageClearMark = 0;
			} else if (score < mark) {	// クリアはしてるが、スコアは取れていない
				scoreStageClearMark = 1;
			} else {				// スコア取得した
				scoreStageClearMark = 2;
			}
			// リザルト画面の「ほしアイコン」判定
			if (hoshiGetNumber == 0) {
				scoreGetHoshiMark = 0;
			} else if (hoshiGetNumber < mark) {
				scoreGetHoshiMark = 1;
			} else {
				scoreGetHoshiMark = 2;
			}
			
			// Only a new best is saved. score still holds the old value, which the marks above
			// rely on.
			if (score < hoshiGetNumber) {		// 今までのスコアより高いもの限定
				GlobalObject.SetScore(area - 1, stage - 1, hoshiGetNumber);
			}
			
			GlobalObject.SaveGameData();
			
			GlobalObject.gResultTitle = string.Format("エリア{0}「{1}」\nステージ{2}",
			                                        area, GlobalObject.gResultStageName, stage);
			
			// リザルト画面のピース判定
			if (scoreStageClearMark < scoreGetHoshiMark) {
				int cnt = 0;
				for (int i = 0; i < GlobalObject.gStageNum; i++) {
					score = GlobalObject.GetScore(area - 1, i);
					mark = GlobalObject.instance.StagePassingMark[(area - 1) * GlobalObject.gStageNum + i];
					if (score >= mark) {
						cnt++;						// 完全クリアしたものはカウント
					}
				}
				if (cnt == GlobalObject.gStageNum) {
					GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagAreaClear, 1);	// エリアが完全クリアしたようだ
				} else {
					// Packs area, stage and the two marks into one number; area 2, stage 3, marks
					// 1 and 2 give 2312.
					GlobalObject.SetFlag((int)GlobalObject.EGameFlag.eGameFlagStageClear, (area * 1000) + (stage * 100) + (scoreStageClearMark * 10) + scoreGetHoshiMark); // ピース画像置いてくださいね（パズルが出来てるのも完全クリアした判定にしておく）
				}
			}

		} else {
			// Non-goal contacts first go through the landing and stuck checks.
			CollisionGround(col);			// 地面の当たり判定
			// スタート地点（ゴール地点の次にすること。当たり判定の順番が前後する）
			if (col.gameObject.CompareTag ("LoopPoint")) {
				// Moves the player back by the loop point's x position; at a loop point at x =
				// 200, a player at x = 201 ends up at x = 1.
				Vector3 tmp = transform.position;
				tmp.x -= col.gameObject.transform.position.x;
				transform.position = tmp;
			}
			if (col.gameObject.CompareTag("TreasureBox")) {
				sound03.PlayOneShot(sound03.clip);
			}
		}
	}

	void OnCollisionStay2D(Collision2D col)
	{
		CollisionGround(col);
	}

	private void CollisionGround(Collision2D col)
	{
		// Called on both enter and stay, so landing, wake-up and stuck checks run on every physics
		// step in contact with ground.
		if (col.gameObject.CompareTag ("Ground")) {
			Vector2[] contactSurface = new Vector2[col.contacts.Length];    // 接触している面と角度
			int cCnt = 0;
			foreach (ContactPoint2D contact in col.contacts) {
				// Vectors run from a point 0.69 above the transform to each contact point. A
				// contact straight below is 0 degrees from down, and one at the side at that
				// height is 90 degrees.
				contactSurface [cCnt] = contact.point - ((Vector2)transform.position + new Vector2 (0, 0.69f));		// 画像の大きさの中心と踏んでいるコライダーの角度を求める
				cCnt++;
			}

			// 落下している状態では着地と判定
			if (gameState == EGameState.eJumpDown) {
				foreach (Vector2 v in contactSurface) {
					float a = Vector2.Angle (v, Vector2.down);
					// Only contacts within 70 degrees of straight down count as standing on
					// ground; contacts against walls do not.
					if (a < 70) {
						// 着地したら着地アニメーション
						anim.SetTrigger ("LandingTrigger");
						gameState = EGameState.eMove;
						break;
					}
				}
			} else if (gameState == EGameState.eKnockBack && knockBackTime + KNOCKBACK_INTERVAL < Time.time) {
				foreach (Vector2 v in contactSurface) {
					float a = Vector2.Angle (v, Vector2.down);
					if (a < 70) {
						StartWakeUpPlayer ();
						break;
					}
				}
			}

			// 多角形の当たり判定の場合、１と判定が支障で出るので、衝突回数を減らすために処理しないようにする
			if (gameState == EGameState.eJumpDown || gameState == EGameState.eJumpUp || gameState == EGameState.eMove) {
				// An exactly unchanged position while running or jumping means the player is
				// stuck. After knockBackCountMax such callbacks (120 by default), the next one
				// throws the player back.
				if (oldPos.x == transform.position.x && oldPos.y == transform.position.y
					&& ClearFlag == false && gameState != EGameState.eKnockBack) {
					foreach (Vector2 v in contactSurface) {
						if (knockBackCount <= 0) {
							gameState = EGameState.eKnockBack;
							knockBackCount = stumbleCount;
							float speed = moveSpeed + moveSpeedPower;
							// With the defaults (speed 5, direction 1), the throw is (-40, 10):
							// backwards and up.
							rb2D.velocity = new Vector2(speed * stumblePowerX * -direction, Mathf.Abs(speed) * stumblePowerY);
							anim.SetTrigger("DamageTrigger");
							loseHoshi();
							knockBackTime = Time.time;
							Debug.Log("EXKnockBack!!　" + Time.time);
							break;
						}
					}
					// The count keeps dropping after a knockback has started, but the state is
					// then eKnockBack, so this block is not entered again.
					knockBackCount--;
				} else {
					oldPos = transform.position;
					knockBackCount = knockBackCountMax;
				}
			}
		}
	}

	/// <summary>
	/// Counted in FixedUpdate steps and not in seconds.
	/// </summary>
	public int goalCount = 90;			// ゴールしてからリザルトに移行する時間 １fpsの倍数

	public IEnumerator RetryEffect() 
	{
		// As a trigger, the collider lets the character fall through everything. The retry scene
		// loads 1 second after the character leaves the camera view.
		myCCol.isTrigger = true;
		while(!isOutOfCamera()){
			yield return 0;
		}
		GameObject fallEffect = Instantiate(Resources.Load("Prefabs/fallEffect",typeof(GameObject))) as GameObject;
		fallEffect.transform.position = transform.position;
		yield return new WaitForSeconds (1.0f);
		rb2D.Sleep ();
		SceneManager.LoadScene ("Retry", LoadSceneMode.Additive);
	}

	private bool isOutOfCamera()
	{
		// Viewport coordinates run from 0 to 1 inside the view, and a value on an edge also counts
		// as outside. The z assignment does not affect the result.
		Vector3 pos = MainCamera.WorldToViewportPoint(transform.position);
		pos.z = transform.position.z; 
		if (pos.x <= 0.0f || pos.x >= 1.0f || pos.y <= 0.0f || pos.y >= 1.0f) {
			return true;
		}
		return false;
	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (gameState == EGameState.eRetryGame || ClearFlag == true) {
			return;
		}

		// 落下死
		if (col.gameObject.CompareTag ("BottomLine")) {
			gameState = EGameState.eRetryGame;           // コントロール切り替え
			StartCoroutine("RetryEffect");
		}
		// ほし取得
		if (col.gameObject.CompareTag ("Hoshi")) {
			// The star opens the 15-step window in which taps work in the air.
			jumpTime = 15;
			eatHoshi();
		}
		// つまずき
		if (col.gameObject.CompareTag ("Stumble")) {
			// Same throw and star loss as the stuck knockback in CollisionGround, but applied at
			// once on contact.
			gameState = EGameState.eKnockBack;
			knockBackCount = stumbleCount;
			knockBackTime = Time.time;
			float speed = moveSpeed + moveSpeedPower;
			rb2D.velocity = new Vector2(speed * stumblePowerX * -direction, Mathf.Abs(speed) * stumblePowerY);
			anim.SetTrigger("DamageTrigger");
			loseHoshi();
		}
		// The sign boards turn the character around by setting direction, horizontal velocity and
		// the sign of the x scale together.
		float speed2 = moveSpeed + moveSpeedPower;
		if (col.gameObject.CompareTag ("SignBoardL")) {
			direction = -1f;
			rb2D.velocity = new Vector2 (speed2 * direction, rb2D.velocity.y);
			transform.localScale = new Vector3 (-1f, transform.localScale.y, transform.localScale.z);
		}
		if (col.gameObject.CompareTag ("SignBoardR")) {
			direction = 1f;
			rb2D.velocity = new Vector2 (speed2 * direction, rb2D.velocity.y);
			transform.localScale = new Vector3 (1f, transform.localScale.y, transform.localScale.z);
		}
	}

	// その他
	public EGameState getStatus()
	{
		return gameState;
	}

	/// <summary>
	/// The move animation is only triggered on the change from eReady to eMove; all other changes
	/// just set the state.
	/// </summary>
	public void changeStatus (EGameState st)
	{
		if (gameState == EGameState.eReady && st == EGameState.eMove) {
			anim.SetTrigger ("MoveTrigger");
		}
		gameState = st;
	}

	public void OnClickForceStageClear()
	{
		ClearFlag = true;                   // 接触したのである
		gameState = EGameState.eStageClear;           // コントロール切り替え
		SoundManager.instance.StopBGM();	// BGM止めて
		sound05.PlayOneShot(sound05.clip);

		int stageCnt = (GlobalObject.gSelectedArea - 1) * GlobalObject.gStageNum + GlobalObject.gSelectedStage - 1;
		// Grants exactly the pass mark for this stage, which the score is then compared against.
		hoshiGetNumber = GlobalObject.instance.StagePassingMark [stageCnt];
		GlobalObject.SetHoshiNumber(hoshiGetNumber);
		GlobalObject.gGetHoshiNumberTotal += hoshiGetNumber;
		GlobalObject.gPlayingTimes++;

		int area = GlobalObject.gSelectedArea;
		int stage = GlobalObject.gSelectedStage;
		
		if (GlobalObject.GetScore(area - 1, stage - 1) < hoshiGetNumber) {		// 今までのスコアより高いもの限定
			GlobalObject.SetScore(area - 1, stage - 1, hoshiGetNumber);
		}

		GlobalObject.SaveGameData();
		
		GlobalObject.gResultTitle = string.Format("エリア{0}「{1}」\nステージ{2}",
		                                        area, GlobalObject.gResultStageName, stage);
	}

	public void OnClickForceStageNormalClear()
	{
		ClearFlag = true;                   // 接触したのである
		gameState = EGameState.eStageClear;           // コントロール切り替え
		SoundManager.instance.StopBGM();	// BGM止めて
		sound05.PlayOneShot(sound05.clip);
		// A run with no stars still clears with 1 star.
		if (hoshiGetNumber <= 0) {
			hoshiGetNumber = 1;
		}
		GlobalObject.SetHoshiNumber(hoshiGetNumber);
		GlobalObject.gGetHoshiNumberTotal += hoshiGetNumber;
		GlobalObject.gPlayingTimes++;
		
		int area = GlobalObject.gSelectedArea;
		int stage = GlobalObject.gSelectedStage;
		
		// Unlike the goal and the other force clear, this writes the score even when it is lower
		// than the stored best.
		GlobalObject.SetScore(area - 1, stage - 1, hoshiGetNumber);		// 最低点の１点設定
		GlobalObject.SaveGameData();
		
		GlobalObject.gResultTitle = string.Format("エリア{0}「{1}」\nステージ{2}",
		                                        area, GlobalObject.gResultStageName, stage);
	}
}
