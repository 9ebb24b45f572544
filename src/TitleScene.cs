/*
 * Title screen that hides its debug buttons at start, sends a local notification through an
 * Android Java class, and routes button presses to other scenes. Each route first plays effect 0.
 * If the opening flag in GlobalObject is still 0, the route plays BGM 2, sets the flag and loads
 * the opening scene instead, so the opening shows once and only later presses reach the chosen
 * destination.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class TitleScene : MonoBehaviour {
	public	RectTransform	CanvasRoot;
	public	Button			DebugMenuButton;
	public	Button			DebugMenuOffButton;
	public	Text			VerText;

	void OnGUI(){


	}
	

	bool	startableFlag;

	void Start () {
		startableFlag = true;

		DebugMenuButton.gameObject.SetActive(false);
		DebugMenuOffButton.gameObject.SetActive(false);
		VerText.text = "Ver.1.0.1";

		AndroidJavaObject notification = new AndroidJavaObject("com.jalveren.LocalNotification");
		if (notification != null)
		{
			notification.Call("sendNotification", new object[] {"ようこそ",10,0});
		}
	}
	
	void Update () {
	// ゲーム終了
		if( Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WindowsPlayer ){
			// Escape saves before quitting so progress since the last save is kept.
			if( Input.GetKey(KeyCode.Escape) ){
				GlobalObject.SaveGameData();
				Application.Quit();
			}
		}
	}

	public void OnClickGameStart() {
		if( ! startableFlag )	return;

		SoundManager.instance.PlaySE( 0 );

		GlobalObject.gReturnTitle = false;
		GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeAreaSelect;
		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagOP) == 0 ){
			// オープニング無し
			SoundManager.instance.StopBGM();
			SoundManager.instance.PlayBGM( 2 );	// ドラムロール
			// Setting the flag before the load sends the next press to Menu; the flag reaches the
			// file at the next SaveGameData.
			GlobalObject.SetFlag( (int)GlobalObject.EGameFlag.eGameFlagOP, 1 );
			// オープニングへ
			SceneManager.LoadScene("OP",LoadSceneMode.Single);
		}else{
			// メインメニューへ
			SceneManager.LoadScene("Menu",LoadSceneMode.Single);
		}
	}
	
	// スタッフロール
	public void OnClickGotoCredits() {
		if( ! startableFlag )	return;

		SoundManager.instance.PlaySE( 0 );

		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagOP) == 0 ){
			// オープニング無し
			SoundManager.instance.StopBGM();
			SoundManager.instance.PlayBGM( 2 );	// ドラムロール
			GlobalObject.SetFlag( (int)GlobalObject.EGameFlag.eGameFlagOP, 1 );
			// オープニングへ
			SceneManager.LoadScene("OP",LoadSceneMode.Single);
		}else{
			GlobalObject.gReturnTitle = true;
			// LoadScene in Single mode completes on a later frame, so setting gGameScene after the
			// call still takes effect before Menu starts.
			SceneManager.LoadScene("Menu",LoadSceneMode.Single);
			// スタフロールに遷移
			GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeCreditsViewer;
		}
	}

	public void OnClickGotoInformation() {
		if( ! startableFlag )	return;

		SoundManager.instance.PlaySE( 0 );

		if( GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagOP) == 0 ){
			// オープニング無し
			SoundManager.instance.StopBGM();
			SoundManager.instance.PlayBGM( 2 );	// ドラムロール
			GlobalObject.SetFlag( (int)GlobalObject.EGameFlag.eGameFlagOP, 1 );
			// オープニングへ
			SceneManager.LoadScene("OP",LoadSceneMode.Single);
		}else{
			GlobalObject.gReturnTitle = true;
			SceneManager.LoadScene("Menu",LoadSceneMode.Single);
			// インフォメーション
			GlobalObject.gGameScene = MenuControl.EMenuMode.eMenuModeNewsInformation;
		}
	}

	public void OnClickDebugMenuOpen() {

		SoundManager.instance.PlaySE( 0 );

		SceneManager.LoadScene("DebugMenu",LoadSceneMode.Single);
	}

	public void OnClickDebugMenuOff() {
		// Turns debug off on the shared GlobalObject, not just in this scene.
		GlobalObject.instance.bDebug	= false;
		
		DebugMenuButton.gameObject.SetActive(false);
		DebugMenuOffButton.gameObject.SetActive(false);
	}
}
