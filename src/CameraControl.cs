/*
 * Keeps the camera on the player with a sideways lead and moves a backdrop, a mask, up to nine
 * optional looping layers and a ground strip so they scroll at different rates. Start caches the
 * transforms and each layer's starting x. Every frame, Update reads the player's position and
 * state, places the camera, then sets each layer's x from the player's x minus a scroll offset
 * that is built up from movement and wrapped. When the player clears the stage, the camera instead
 * glides vertically to the GoalPoint object, and the backgrounds hold at the player's recorded
 * position.
 */
using UnityEngine;

/// <summary>
/// 視差表現付きのカメラ固定処理
/// ※背景スクロールアクションを参考にしました。
/// </summary>
public class CameraControl : MonoBehaviour {
	private GameObject playerObj;	//プレイヤー
	private Player player;
	private Transform playerTrans;

	public GameObject view;	//背景
	private Transform viewTrans;

	public GameObject mask;
	private Transform maskTrans;
	
	//ループさせる背景
	public GameObject L1View;				//背景最奥
	/// <summary>
	/// L1ViewDX is wrapped back into range by this length; each LnViewDistance below plays the same
	/// role for its own layer.
	/// </summary>
	public float L1ViewDistance = 20.48f;	//ループ距離
	/// <summary>
	/// Fraction of each horizontal player step that is added to L1ViewDX. At 0 the layer stays
	/// fixed relative to the player, and larger values make it drift back further. RateY scales how
	/// far the player's height pulls the layer down.
	/// </summary>
	public float L1ViewRateX = 0.03125f;	//カメラスクロールとの視差率
	public float L1ViewRateY = 0.03125f;
	private Transform L1ViewTrans;
	/// <summary>
	/// World x of the layer at Start; each frame the layer's x is rebuilt as this value plus the
	/// player's x minus L1ViewDX.
	/// </summary>
	private float L1ViewX;
	/// <summary>
	/// Scroll offset accumulated from movement, kept within one loop length by wrapping.
	/// </summary>
	private float L1ViewDX;
	
	public GameObject L2View;				//背面奥
	public float L2ViewDistance = 20.48f;
	public float L2ViewRateX = 0.04125f;
	public float L2ViewRateY = 0.04125f;
	private Transform L2ViewTrans;
	private float L2ViewX;
	private float L2ViewDX;
	
	public GameObject L3View;				//背面中
	public float L3ViewDistance = 20.48f;
	public float L3ViewRateX = 0.125f;
	public float L3ViewRateY = 0.125f;
	private Transform L3ViewTrans;
	private float L3ViewX;
	private float L3ViewDX;
	
	public GameObject L4View;				//背面前
	public float L4ViewDistance = 20.48f;
	public float L4ViewRateX = 0.25f;
	public float L4ViewRateY = 0.25f;
	private Transform L4ViewTrans;
	private float L4ViewX;
	private float L4ViewDX;
	
	public GameObject L5View;				//背景最前
	public float L5ViewDistance = 20.48f;
	public float L5ViewRateX = 0.25f;
	public float L5ViewRateY = 0.25f;
	private Transform L5ViewTrans;
	private float L5ViewX;
	private float L5ViewDX;
	
	public GameObject L6View;
	public float L6ViewDistance = 20.48f;
	public float L6ViewRateX = 0.25f;
	public float L6ViewRateY = 0.25f;
	private Transform L6ViewTrans;
	private float L6ViewX;
	private float L6ViewDX;
	
	public GameObject L7View;
	public float L7ViewDistance = 20.48f;
	public float L7ViewRateX = 0.25f;
	public float L7ViewRateY = 0.25f;
	private Transform L7ViewTrans;
	private float L7ViewX;
	private float L7ViewDX;
	
	public GameObject L8View;
	public float L8ViewDistance = 20.48f;
	public float L8ViewRateX = 0.25f;
	public float L8ViewRateY = 0.25f;
	private Transform L8ViewTrans;
	private float L8ViewX;
	private float L8ViewDX;
	
	public GameObject L9View;
	public float L9ViewDistance = 20.48f;
	public float L9ViewRateX = 0.25f;
	public float L9ViewRateY = 0.25f;
	private Transform L9ViewTrans;
	private float L9ViewX;
	private float L9ViewDX;
	
	public GameObject ground;
	private Transform groundTrans;
	private float groundX;
	/// <summary>
	/// Accumulated ground offset, wrapped by the hard-coded strip width in Update.
	/// </summary>
	private float groundDX;

	private Transform cameraTrans;

	public GameObject loopPoint;	//ループポイント

	/// <summary>
	/// Player x from the last frame that reached the end of Update; it is subtracted from the
	/// current x to give moveX, which drives every scroll offset.
	/// </summary>
	private float playerOldX;	//移動前のPlayerのX座標

	private Vector3 moveVec;	//GoalPointへの移動ベクトル
	private Vector2 goalPlayerPos;	//ゴール前のプレイヤー座標

	/// <summary>
	/// Horizontal lead of the camera ahead of the player, eased toward +5 or -5 according to the
	/// facing direction.
	/// </summary>
	private float focusX;	//カメラ位置補正
	private GameObject GoalPoint;	//ゴールポイント
	/// <summary>
	/// Added to goalSpeed per second while accelerating and taken off per second while braking.
	/// </summary>
	private float GOAL_ACCELE = 0.5f;	//ゴールの加減速度
	private float goalSpeed;	//ゴール処理中の移動速度
	/// <summary>
	/// Vertical gap when the stage is cleared; half of it splits the glide into accelerating and
	/// braking.
	/// </summary>
	private float goalDistance;	//ゴールポイントまでのY方向距離
	private bool isStageClear;	//ステージクリア状態かどうか
	private bool isStageClearMoveEnd;	//ステージクリアカメラ移動終了

	// Use this for initialization
	void Start () {
		
		// Start needs an object tagged Player that has a Player component. view and ground must
		// also be assigned, because they are used without a check; mask and the Ln layers are
		// optional.
		playerObj = GameObject.FindGameObjectWithTag("Player");
		playerTrans = playerObj.GetComponent<Transform>();
		player = playerObj.GetComponent<Player>();
		viewTrans = view.GetComponent<Transform>();
		if(mask)
			maskTrans = mask.GetComponent<Transform>();
		
		//ループさせる背景の座標初期化
		if(L1View){
			L1ViewTrans = L1View.GetComponent<Transform>();
			L1ViewX = L1ViewTrans.position.x;
			L1ViewDX = 0;
		}
		if(L2View){
			L2ViewTrans = L2View.GetComponent<Transform>();
			L2ViewX = L2ViewTrans.position.x;
			L2ViewDX = 0;
		}
		if(L3View){
			L3ViewTrans = L3View.GetComponent<Transform>();
			L3ViewX = L3ViewTrans.position.x;
			L3ViewDX = 0;
		}
		if(L4View){
			L4ViewTrans = L4View.GetComponent<Transform>();
			L4ViewX = L4ViewTrans.position.x;
			L4ViewDX = 0;
		}
		if(L5View){
			L5ViewTrans = L5View.GetComponent<Transform>();
			L5ViewX = L5ViewTrans.position.x;
			L5ViewDX = 0;
		}
		if(L6View){
			L6ViewTrans = L6View.GetComponent<Transform>();
			L6ViewX = L6ViewTrans.position.x;
			L6ViewDX = 0;
		}
		if(L7View){
			L7ViewTrans = L7View.GetComponent<Transform>();
			L7ViewX = L7ViewTrans.position.x;
			L7ViewDX = 0;
		}
		if(L8View){
			L8ViewTrans = L8View.GetComponent<Transform>();
			L8ViewX = L8ViewTrans.position.x;
			L8ViewDX = 0;
		}
		if(L9View){
			L9ViewTrans = L9View.GetComponent<Transform>();
			L9ViewX = L9ViewTrans.position.x;
			L9ViewDX = 0;
		}
		
		groundTrans = ground.GetComponent<Transform>();
		groundX = groundTrans.position.x;
		groundDX = 0;
		
		playerOldX = playerTrans.position.x;
		
		focusX = 5.0f * playerObj.GetComponent<Player>().direction;	//プレイヤーの向いている方向でひとまず大体合わせておく
		
		// Used only by the stage-clear branch of Update.
		GoalPoint = GameObject.FindWithTag ("GoalPoint");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Debug.Break pauses play mode in the editor.
			Debug.Break();
		}

		var playerDirection = player.direction;
		var pPosX = playerTrans.position.x;
		var pPosY = playerTrans.position.y;

		// Horizontal step since the last frame; its sign decides whether the layer offsets change
		// below.
		float moveX = pPosX - playerOldX;

		// ゴール処理
		if(player.getStatus () == Player.EGameState.eStageClear) {
			// Once the glide has ended, nothing else moves while the stage-clear state lasts.
			if(isStageClearMoveEnd) return;

			// ゴール時のカメラ座標を固定
			if (!isStageClear) {
				// Runs once per clear. Only the y part of the vector to the GoalPoint is kept, so
				// the camera never moves sideways; its length is saved before normalising. A gap
				// under 2 units skips the glide entirely.
				moveVec = GoalPoint.transform.position - this.transform.position;
				moveVec = new Vector3 (0, moveVec.y, 0);
				goalDistance = moveVec.magnitude;
				moveVec.Normalize ();
				goalPlayerPos = player.transform.position;
				isStageClear = true;
				if (goalDistance < 2.0f) {
					isStageClearMoveEnd = true;
					return;
				}
			}
			float distance = Mathf.Abs (GoalPoint.transform.position.y - this.transform.position.y);
			// Example: with goalDistance 10, the camera speeds up until 5 units remain and then
			// brakes. Each frame it moves goalSpeed units, because only the speed change is scaled
			// by deltaTime.
			if (distance > goalDistance / 2.0f) {
				// 加速区間
				goalSpeed += GOAL_ACCELE * Time.deltaTime;
				this.transform.position += moveVec * goalSpeed;
			} else {
				// 減速区間
				goalSpeed -= GOAL_ACCELE * Time.deltaTime;
				this.transform.position += moveVec * goalSpeed;
			}
			// The glide ends once braking pushes the speed below zero or the camera is within 0.05
			// of the goal height.
			if (goalSpeed < 0.0f || distance < 0.05f) {
				// 移動なし
				isStageClearMoveEnd = true;
			}
			// 背景を固定
			playerDirection = player.direction;
			// Backgrounds are laid out from the position recorded at clear, so player movement no
			// longer affects them. After the first such frame moveX is zero, because playerOldX
			// already holds this x.
			pPosX = goalPlayerPos.x;
			pPosY = goalPlayerPos.y;;
			moveX = pPosX - playerOldX;
	
		} else if (player.getStatus() == Player.EGameState.eRetryGame) {
			// In the retry state the camera and backgrounds stay frozen, and playerOldX is not
			// updated.
			return;
		} else {

			//カメラの座標(背景の座標)をずらすことで視差を表現
			if(playerDirection > 0.0f) {
				// Steps of 0.25 per frame, so swinging from -5 to +5 after a turn takes 40 frames.
				if(focusX < 5.0f) {
					focusX += 0.25f;
				}
			} else {
				if(focusX > -5.0f) {
					focusX -= 0.25f;
				}
			}
			this.transform.position = new Vector3(pPosX + focusX, pPosY + 1.0f, this.transform.position.z);
		}

		if(view) {
			// The backdrop follows the camera in x, and in y it is lowered by a sixteenth of the
			// player's height, e.g. by 0.5 when the player is at y 8.
			view.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - (pPosY * 0.0625f), viewTrans.position.z);
		}
		if(mask) {
			// The mask follows only the camera's x.
			mask.transform.position = new Vector3(this.transform.position.x, maskTrans.position.y, maskTrans.position.z);	//背景Y座標固定
		}

		// The facing direction decides which steps count. Facing right, only rightward steps add
		// to the offsets, which then wrap above the loop length. Facing left, only leftward steps
		// subtract, and the offsets wrap below zero. A step against the facing direction leaves
		// the offsets unchanged, so the layers move rigidly with the player.
		if(playerDirection > 0.0f){
			//ループ背景　右進み時
			if(L1View) {
				if(moveX > 0.0f) {
					L1ViewDX += moveX * L1ViewRateX;
				}
				// Subtracts whole loop lengths, e.g. 20.6 becomes 0.12 with the default 20.48,
				// which shifts the layer forward by exactly one loop length.
				while(L1ViewDX > L1ViewDistance) {
					L1ViewDX -= L1ViewDistance;		//移動量が加算され過ぎないように滑らかに
				}
				// y follows the camera minus the player's height times RateY, so a higher rate
				// lowers the layer further as the player climbs.
				L1View.transform.position = new Vector3(L1ViewX + pPosX - L1ViewDX, this.transform.position.y - (pPosY*L1ViewRateY), L1ViewTrans.position.z);
			}
			if(L2View) {
				if(moveX > 0.0f) {
					L2ViewDX += moveX * L2ViewRateX;
				}
				while(L2ViewDX > L2ViewDistance) {
					L2ViewDX -= L2ViewDistance;
				}
				L2View.transform.position = new Vector3(L2ViewX + pPosX - L2ViewDX, this.transform.position.y - (pPosY*L2ViewRateY), L2ViewTrans.position.z);
			}
			if(L3View) {
				if(moveX > 0.0f) {
					L3ViewDX += moveX * L3ViewRateX;
				}
				while(L3ViewDX > L3ViewDistance) {
					L3ViewDX -= L3ViewDistance;
				}
				L3View.transform.position = new Vector3(L3ViewX + pPosX - L3ViewDX, this.transform.position.y - (pPosY*L3ViewRateY), L3ViewTrans.position.z);
			}
			if(L4View) {
				if(moveX > 0.0f) {
					// Example at rate 0.25: a 2-unit step right adds 0.5, so the layer moves 1.5
					// in the world and falls 0.5 behind the player.
					L4ViewDX += moveX * L4ViewRateX;
				}
				while(L4ViewDX > L4ViewDistance) {
					L4ViewDX -= L4ViewDistance;
				}
				L4View.transform.position = new Vector3(L4ViewX + pPosX - L4ViewDX, this.transform.position.y - (pPosY*L4ViewRateY), L4ViewTrans.position.z);
			}
			if(L5View) {
				if(moveX > 0.0f) {
					L5ViewDX += moveX * L5ViewRateX;
				}
				while(L5ViewDX > L5ViewDistance) {
					L5ViewDX -= L5ViewDistance;
				}
				L5View.transform.position = new Vector3(L5ViewX + pPosX - L5ViewDX, this.transform.position.y - (pPosY*L5ViewRateY), L5ViewTrans.position.z);
			}
			if(L6View) {
				if(moveX > 0.0f) {
					L6ViewDX += (moveX * L6ViewRateX);
				}
				while(L6ViewDX > L6ViewDistance) {
					L6ViewDX -= L6ViewDistance;
				}
				L6View.transform.position = new Vector3(L6ViewX + pPosX - L6ViewDX, this.transform.position.y - (pPosY*L6ViewRateY), L6ViewTrans.position.z);
			}
			if(L7View) {
				if(moveX > 0.0f) {
					L7ViewDX += moveX * L7ViewRateX;
				}
				while(L7ViewDX > L7ViewDistance) {
					L7ViewDX -= L7ViewDistance;
				}
				L7View.transform.position = new Vector3(L7ViewX + pPosX - L7ViewDX, this.transform.position.y - (pPosY*L7ViewRateY), L7ViewTrans.position.z);
			}
			if(L8View) {
				if(moveX > 0.0f) {
					L8ViewDX += moveX * L8ViewRateX;
				}
				while(L8ViewDX > L8ViewDistance) {
					L8ViewDX -= L8ViewDistance;
				}
				L8View.transform.position = new Vector3(L8ViewX + pPosX - L8ViewDX, this.transform.position.y - (pPosY*L8ViewRateY), L8ViewTrans.position.z);
			}
			if(L9View) {
				if(moveX > 0.0f) {
					L9ViewDX += moveX * L9ViewRateX;
				}
				while(L9ViewDX > L9ViewDistance) {
					L9ViewDX -= L9ViewDistance;
				}
				L9View.transform.position = new Vector3(L9ViewX + pPosX - L9ViewDX, this.transform.position.y - (pPosY*L9ViewRateY), L9ViewTrans.position.z);
			}
			
			//地面背景スクロール
			if(moveX > 0.0f) {
				groundDX += moveX;
			}
			float ds = 1794.0f / 100.0f;	//画像の横幅
			// Example: groundDX 18.0 wraps to 0.06, which moves the strip 17.94 forward.
			while(groundDX > ds) {
				groundDX -= ds;
			}
			ground.transform.position = new Vector3(groundX + pPosX - groundDX, groundTrans.position.y, groundTrans.position.z);

		}else{
			//ループ背景　左進み時
			if(L1View) {
				if(moveX < 0.0f) {
					L1ViewDX += moveX * L1ViewRateX;
				}
				// Adds loop lengths until the offset is non-negative, e.g. -0.3 becomes 20.18.
				while(L1ViewDX < 0.0f) {
					L1ViewDX += L1ViewDistance;		//移動量が加算され過ぎないように滑らかに
				}
				L1View.transform.position = new Vector3(L1ViewX + pPosX - L1ViewDX, this.transform.position.y - (pPosY*L1ViewRateY), L1ViewTrans.position.z);
			}
			if(L2View) {
				if(moveX < 0.0f) {
					L2ViewDX += moveX * L2ViewRateX;
				}
				while(L2ViewDX < 0) {
					L2ViewDX += L2ViewDistance;
				}
				L2View.transform.position = new Vector3(L2ViewX + pPosX - L2ViewDX, this.transform.position.y - (pPosY*L2ViewRateY), L2ViewTrans.position.z);
			}
			if(L3View) {
				if(moveX < 0.0f) {
					L3ViewDX += moveX * L3ViewRateX;
				}
				while(L3ViewDX < 0) {
					L3ViewDX += L3ViewDistance;
				}
				L3View.transform.position = new Vector3(L3ViewX + pPosX - L3ViewDX, this.transform.position.y - (pPosY*L3ViewRateY), L3ViewTrans.position.z);
			}
			if(L4View) {
				if(moveX < 0.0f) {
					L4ViewDX += moveX * L4ViewRateX;
				}
				while(L4ViewDX < 0) {
					L4ViewDX += L4ViewDistance;
				}
				L4View.transform.position = new Vector3(L4ViewX + pPosX - L4ViewDX, this.transform.position.y - (pPosY*L4ViewRateY), L4ViewTrans.position.z);
			}
			if(L5View) {
				if(moveX < 0.0f) {
					L5ViewDX += moveX * L5ViewRateX;
				}
				while(L5ViewDX < 0) {
					L5ViewDX += L5ViewDistance;
				}
				L5View.transform.position = new Vector3(L5ViewX + pPosX - L5ViewDX, this.transform.position.y - (pPosY*L5ViewRateY), L5ViewTrans.position.z);
			}
			if(L6View) {
				if(moveX < 0.0f) {
					L6ViewDX += (moveX * L6ViewRateX);
				}
				while(L6ViewDX < 0) {
					L6ViewDX += L6ViewDistance;
				}
				L6View.transform.position = new Vector3(L6ViewX + pPosX - L6ViewDX, this.transform.position.y - (pPosY*L6ViewRateY), L6ViewTrans.position.z);
			}
			if(L7View) {
				if(moveX < 0.0f) {
					L7ViewDX += moveX * L7ViewRateX;
				}
				while(L7ViewDX < 0) {
					L7ViewDX += L7ViewDistance;
				}
				L7View.transform.position = new Vector3(L7ViewX + pPosX - L7ViewDX, this.transform.position.y - (pPosY*L7ViewRateY), L7ViewTrans.position.z);
			}
			if(L8View) {
				if(moveX < 0.0f) {
					L8ViewDX += moveX * L8ViewRateX;
				}
				while(L8ViewDX < 0) {
					L8ViewDX += L8ViewDistance;
				}
				L8View.transform.position = new Vector3(L8ViewX + pPosX - L8ViewDX, this.transform.position.y - (pPosY*L8ViewRateY), L8ViewTrans.position.z);
			}
			if(L9View) {
				if(moveX < 0.0f) {
					L9ViewDX += moveX * L9ViewRateX;
				}
				while(L9ViewDX < 0) {
					L9ViewDX += L9ViewDistance;
				}
				L9View.transform.position = new Vector3(L9ViewX + pPosX - L9ViewDX, this.transform.position.y - (pPosY*L9ViewRateY), L9ViewTrans.position.z);
			}
			
			//地面背景スクロール
			if(moveX < 0.0f) {
				groundDX += moveX;
			}
			float ds = 1794.0f / 100.0f;	//画像の横幅
			// Example: -0.5 becomes 17.44, which moves the strip 17.94 back.
			while(groundDX < 0.0f) {
				groundDX += ds;
			}
			ground.transform.position = new Vector3(groundX + pPosX - groundDX, groundTrans.position.y, groundTrans.position.z);
		}

		// Stored by every path that reaches here, stage clear included, so the next moveX measures
		// a single frame's step.
		playerOldX = pPosX;
	}
}
