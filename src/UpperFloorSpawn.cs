/*
 * Scrolls this object's child floors upward while isPlay is set. Every WaitingTime seconds,
 * UpdateFloors moves one floor back to the local origin and grows it in with FloorIn, cycling from
 * the last child down to the first. Initialize, run from Start and OnValidate, collects the
 * children and stacks them one WaitingTime of travel apart. SetIsPlay turns the scrolling on or
 * off.
 */
using UnityEngine;
using System.Collections;

public class UpperFloorSpawn : MonoBehaviour {
	public float WaitingTime	= 1.0f;									// 床を出現させるまでの時間
	public float Speed			= 3.0f;									// 床のスクロールの速さ
	public float StartTime;												// 時間差で出すときが必要であれば使用
	private GameObject[] Floors;										// 出現させていく床
	private float LastSpawnTime;
	private float Y_SCALE_SPEED = 2f;									// 床が出るときのスピード
	private int NextMoveIndex;
	[HideInInspector]
	public bool isPlay;

	public void SetIsPlay(bool _isPlay){
		isPlay = _isPlay;
		if (_isPlay) {
			// Setting the time back by StartTime brings the first respawn forward; with
			// WaitingTime 1 and StartTime 0.4, it happens after 0.6 s.
			LastSpawnTime = Time.time - StartTime;
		}
	}

	/// <summary>
	/// ファイウォールを動かす処理
	/// </summary>
	void UpdateFloors()
	{
		// 床移動
		for( int i = 0; i < Floors.Length; ++i )
		{
			// The movement is in world space and depends on the frame time, so floors rise Speed
			// units per second.
			Floors[i].transform.position += new Vector3( 0.0f, Speed * Time.deltaTime, 0.0f );
		}
		// 一番下の床が決まった時間分上昇したら一番上に出現させる
		if( LastSpawnTime + WaitingTime <= Time.time )
		{
			Floors[NextMoveIndex].transform.localPosition = Vector3.zero;
			// 床を大きくして出す
			StartCoroutine("FloorIn",Floors[NextMoveIndex]);
			// 次に一番下に持ってくる床を指し示す
			--NextMoveIndex;
			if( NextMoveIndex < 0 )
				NextMoveIndex = Floors.Length - 1;
			// 生成時間の保存
			LastSpawnTime = Time.time;
		}
	}

	/// <summary>
	/// 床が出現した時にゆっくりでてくるやつ
	/// </summary>
	/// <param name="obj">Obj.</param>
	IEnumerator FloorIn(GameObject obj){
		float yScale = 0f;
		while(yScale < 1f){
			// Scaling from 0 to 1 at Y_SCALE_SPEED 2 takes about 0.5 s, and the final line snaps
			// the scale to exactly one because the loop can overshoot.
			yScale += Y_SCALE_SPEED * Time.deltaTime;
			obj.transform.localScale = new Vector3 (1f, yScale, 1f);
			yield return 0;
		}
		obj.transform.localScale = Vector3.one;
		yield break;
	}

	/// <summary>
	/// 値の初期化	データの初期化
	/// </summary>
	void Initialize()
	{
		int i = 0;
		Floors = new GameObject[this.transform.childCount];
		// ファイアーウォールに設定されている床オブジェクトを管理する
		foreach( Transform child in transform )
		{
			Floors[i] = child.gameObject;
			++i;
		}

		for( int j = 0; j < Floors.Length; ++j )
		{
			//1床出して次の床を出すまでに(一番後ろから二番目の床とき) -> ((0 x 1)の場合 次で-1 の文)
			float z = WaitingTime * j * Speed + StartTime * Speed;
			Floors[j].transform.localPosition = new Vector3( 0.0f, z, 0.0f );
		}
		// The last child is stacked highest, so it is the first one moved back to the origin.
		NextMoveIndex = Floors.Length - 1;
	}

	/// <summary>
	/// 値が変更されたときに自動で呼ばれるメソッド
	/// </summary>
	void OnValidate()
	{
		// Rebuilding the layout here keeps the stacked floors in step with values edited in the
		// Inspector.
		Initialize();
	}

	void Start () {
		Initialize();
	}

	void Update () {
		if (isPlay) {
			UpdateFloors ();
		}
	}
}
