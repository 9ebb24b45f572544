/*
 * Information screen; Escape saves and quits on Android or Windows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TradeLaw : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	// ゲーム終了
		if( Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsPlayer ){
			if( Input.GetKey(KeyCode.Escape) ){
				GlobalObject.SaveGameData();
				Application.Quit();
			}
		}
	}

	public void OnClickQuit() {
		// Menu opens in option mode when this scene is left.
		GlobalObject.gGameScene	= MenuControl.EMenuMode.eMenuModeOptionMenu;
		SceneManager.LoadScene("Menu",LoadSceneMode.Single);
	}
}
