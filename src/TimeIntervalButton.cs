using UnityEngine;
using UnityEngine.UI;

public class TimeIntervalButton : MonoBehaviour {
	//ボタンを押せるようになるまでの時間
	public Button StopButton = null;
	float STOP_TIME = 0.5f;//0.5秒

	// Use this for initialization
	void Start () {
		//時間経ったら押させるようにする
		StopButton.enabled = false;
		Invoke ("Stop", STOP_TIME);
	}

	void Stop () {
		StopButton.enabled = true;
	}
}
