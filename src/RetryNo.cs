/*
 * Retry decline handler: goes back to the menu scene and asks for its stage-select mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RetryNo : MonoBehaviour {
	void Start () {
	}

	void Update () {
	}

	public void OnClick () {
		SceneManager.LoadScene("Menu");
		GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeStageSelect;
	}
}
