/*
 * Click handler for closing a window: plays sound effect 0, sets one game flag chosen by func (1,
 * 2 or 3; any other value sets none), then destroys this object.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour {
	public int func;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnClickCloseWindow(){
		SoundManager.instance.PlaySE (0);
		if (func == 1) {
			GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstStageSelect1, 2);
		}
		if (func == 2) {
			GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstAction1, 3);
		}
		if (func == 3) {
			GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagFirstAction2, 3);
		}
		Destroy (gameObject);
	}
}
