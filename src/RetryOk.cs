/*
 * Retry confirm handler: restarts the stage when stamina remains, otherwise shows a popup window
 * whose button closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RetryOk : MonoBehaviour {
	public RectTransform CommonWindow = null;
	private RectTransform CommonWindowInst = null;
	private Button CommonWindowButton = null;
	public RectTransform CanvasRoot = null;
	void Start () {
	}
	
	void Update () {
	}
	
	public void OnClick () {
		// Clears any popup left from an earlier click so repeated presses don't stack windows.
		if (CommonWindowInst != null) {
			Destroy (CommonWindowInst.gameObject);
		}
		// Stamina is checked with a zero gain; one point is spent only after this check passes.
		if (GlobalObject.GainStamina(0) > 0) {
			SoundManager.instance.PlaySE(0);
			SoundManager.instance.StopBGM();//BGM止める
			GlobalObject.GainStamina(-1);
			// With no stored stage name, the default Game scene is loaded.
			if (GlobalObject.gStageName == null) {
				SceneManager.LoadScene("Game");
			} else {
				SceneManager.LoadScene(GlobalObject.gStageName);
			}
		} else {
			CommonWindowInst = Instantiate(CommonWindow);
			CommonWindowInst.SetParent (CanvasRoot, false);
			var textComponents = CommonWindowInst.GetComponentsInChildren<Text>();
			foreach (var textComponent in textComponents) {
				if (textComponent.name == "CommonMesText") {
					textComponent.text = "スタミナがなくなったよ\nこんぺいとうで回復しよう";
				}
			}
			//ボタンのコンポーネント有効化
			CommonWindowButton = CommonWindowInst.GetComponentInChildren<Button>();
			CommonWindowButton.onClick.AddListener(() => OnClickReturnStageResult());
		}
	}
	
	public void OnClickReturnStageResult () {
		// Listeners are cleared before the window is destroyed.
		CommonWindowButton.onClick.RemoveAllListeners ();
		Destroy (CommonWindowInst.gameObject);
	}
}
