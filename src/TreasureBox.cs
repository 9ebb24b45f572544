/*
 * A treasure box opens when the Player collides with it. It triggers its open animation, turns off
 * its collider and starts FlyStar, which moves the Stars array through three phases. First the
 * stars are pulled toward the player, then they spread out on a ring around the player, then they
 * fly toward a viewport point near the top-left. StarAcceles holds each star's direction and,
 * later, its per-frame step, and is reused across those phases. Each star that arrives calls
 * player.eatHoshi and is hidden, and all stars are destroyed once every one has arrived.
 */
using UnityEngine;
using System.Collections;

public class TreasureBox : MonoBehaviour {

	private GameObject playerObj;
	private Player player;
	private Animator anim;
	private bool isOpen = false;
	private int waitTime = 0;

	//星集めの時間のパラメータ
	public GameObject[] Stars;                  //星オブジェクト
	public float GatherTime = 0.3f;             //集合する時間
	public float CircleTime = 0.3f;             //円の外に出る時間
	public float CircleSpeed = 5f;              //円の外に出る速さ
	public float MoveStartSpeed = 0.1f;         //外に出た後最初の速さ
	public float Accele = 8f;                   //徐々に大きくなる割合[%]
	public ParticleSystem[] EndParticles;       //終了時のパーティクル
	public Color ChengeColor;                   //変わるパーティクルの色

	private Camera MainCamera;
	private Vector2[] StarAcceles;

	// Use this for initialization
	void Start () {
		playerObj = GameObject.FindGameObjectWithTag ("Player");
		player = playerObj.GetComponent<Player> ();
		anim = GetComponent<Animator> ();
		MainCamera = (Camera)FindObjectOfType (typeof(Camera));
		//星オブジェクトの配列分の移動速さリストを作成
		StarAcceles = new Vector2[Stars.Length];
	}

	// Update is called once per frame
	void Update () {

	}

	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.CompareTag ("Player")) {
			isOpen = true;
			anim.SetTrigger ("IsOpen");
			//コリジョンを消す 箱を開けた後にメインキャラクターに当たらないように
			GetComponent<BoxCollider2D> ().enabled=false;
			//星を飛ばす
			StartCoroutine ("FlyStar");
		}
	}
	IEnumerator FlyStar(){
		//終了パーティクルエミッション停止
		foreach(ParticleSystem p in EndParticles){
			// The end particles' emission is turned off before the stars start to move.
			ParticleSystem.EmissionModule em = p.emission;
			em.enabled = false;
		}
		//星を親オブジェクトをこの箱にして箱が移動してもついていくように
		for (int i = 0; i < Stars.Length; i++) {
			// Parenting the stars to the box makes them follow the box if it moves during the
			// animation.
			Stars [i].transform.parent = transform;
		}
		//星がプレイヤーに集まる
		float startTime = Time.time;
		float endTime = Time.time + GatherTime;
		while (endTime > Time.time) {
			for (int i = 0; i < Stars.Length; i++) {
				//プレイヤーと星の距離
				Vector3 gatherVec = playerObj.transform.position - Stars[i].transform.position;
				// This factor grows from 0 toward 1 over GatherTime, and each frame moves the star
				// that fraction of its remaining gap; halfway through, a star covers half its gap
				// in that frame.
				float gatherSpeed = (Time.time - startTime) / GatherTime;
				//プレイヤーに向かって徐々に早くなる
				Stars [i].transform.position += gatherVec * gatherSpeed;
			}
			yield return 0;
		}
		//星が集まった移動後外に出る
		float startAngle = Random.Range (0f, 360f);
		// Stars are spread evenly from a random start angle; with 4 stars and a start of 30°, they
		// head out at 30°, 120°, 210° and 300°.
		float distanceAngle = 360f / Stars.Length;
		for (int i = 0; i < StarAcceles.Length; i++) {
			// 出るときのベクトルを計算
			float angle = (startAngle + distanceAngle * i) % 360f;
			float rad = angle * Mathf.Deg2Rad;
			StarAcceles [i] = new Vector2 (Mathf.Cos (rad), Mathf.Sin (rad));
			StarAcceles [i].Normalize ();
		}
		startTime = Time.time;
		endTime = Time.time + CircleTime;
		while (endTime > Time.time) {
			//外に出るときの速度を調整
			float circlebreak = (endTime - Time.time) / CircleTime;
			for (int i = 0; i < Stars.Length; i++) {
				Stars [i].transform.position = playerObj.transform.position + (Vector3)StarAcceles [i] * CircleSpeed * (1f - circlebreak * circlebreak);
			}
			yield return 0;
		}
		//外に出たら星の色を変える もらえる星に
		for (int i = 0; i < Stars.Length; i++) {
			Stars [i].GetComponent<SpriteRenderer> ().color = ChengeColor;
		}
		//星が画面右上端に行くベクトル
		for (int i = 0; i < StarAcceles.Length; i++) {
			// Viewport (0.05, 0.9) is near the top-left of the screen, and the initial step toward
			// it has length MoveStartSpeed.
			Vector3 targetPos = MainCamera.ViewportToWorldPoint(new Vector3(0.05f, 0.9f, 0f));
			Vector2 targetVec = targetPos - Stars [i].transform.position;
			StarAcceles [i] = targetVec.normalized * MoveStartSpeed;
		}
		//どれだけ星が消えたかカウント
		int finishCount = StarAcceles.Length;
		bool[] isEnds = new bool[StarAcceles.Length];
		for (int i = 0; i < isEnds.Length; i++) {
			isEnds [i] = false;
		}
		while (finishCount > 0) {
			// The target is recomputed every frame so that it follows a moving camera.
			Vector3 targetPos = MainCamera.ViewportToWorldPoint(new Vector3(0.05f, 0.9f, 0f));
			for (int i = 0; i < Stars.Length; i++) {
				//すでに星が消えていたら処理しない
				if (isEnds [i]) {
					continue;
				}else{
				Stars [i].transform.position += (Vector3)StarAcceles [i];
				Vector2 targetVec = targetPos - Stars [i].transform.position;
				Vector2 oldAcceles = StarAcceles [i];
				// The step is turned to point straight at the target and grows by Accele percent
				// each frame; with Accele 8, a step of 0.1 becomes 0.108.
				StarAcceles [i] = targetVec.normalized * StarAcceles [i].magnitude * (1f + Accele/100f);
				//向きベクトルが変わったら
				if (Vector2.Angle (oldAcceles, StarAcceles [i]) > 90f) {
					finishCount--;
					isEnds [i] = true;
					player.eatHoshi ();       //星が入ったら星くいになるように
					Stars [i].GetComponent<SpriteRenderer> ().enabled = false;
				} else {
					//カメラ範囲内を超えないように調整
					Vector3 CameraCheck = MainCamera.WorldToViewportPoint (Stars [i].transform.position);
					float newX = CameraCheck.x;
					float newY = CameraCheck.y;
					bool isOut = false;
					// The star is held inside viewport x 0.05–1 and y 0–1; only x and y of the
					// clamped point are kept, so its z becomes 0.
					if (CameraCheck.x < 0.05f) {
						newX = 0.05f;
						isOut = true;
					} else if (CameraCheck.x > 1f) {
						newX = 1f;
						isOut = true;
					}
					if (CameraCheck.y < 0f) {
						newY = 0f;
						isOut = true;
					} else if (CameraCheck.y > 1f) {
						newY = 1f;
						isOut = true;
					}
					if (isOut) {
						Vector3 newPos = MainCamera.ViewportToWorldPoint (new Vector3 (newX, newY));
						Stars [i].transform.position = new Vector3 (newPos.x, newPos.y);
					}
				}
				}
			}
			yield return 0;
		}
		//星を全部消す
		for (int i = 0; i < Stars.Length; i++) {
			// This runs only after finishCount reaches zero, so every star has already been
			// hidden.
			Destroy (Stars [i].gameObject);
		}
		yield break;
	}
}
