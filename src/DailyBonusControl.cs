/*
 * After a delay from scene start, compares the current day number with the last bonus day stored
 * in the save flags. On a new day it shows a cloned panel, grants a reward from per-day tables in
 * GlobalObject, and saves the new day and streak. A login on the next day extends the streak, and
 * any longer gap restarts it at day 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusControl : MonoBehaviour {

	public RectTransform CanvasRoot;
	public RectTransform DailyBonus;
	private RectTransform DailyBonusInst;

	public float waitTime = 4.0f;	// ゲーム開始後4秒後にデイリーボーナスイベントが発生
	private float timeElapsed = 0f;

	//---------------------------
	void Start () {

		// The clone is hidden at Start and is shown only when a bonus is due.
		DailyBonusInst = Instantiate(DailyBonus);	//デイリーボーナスパネル（UI）を複製
		DailyBonusInst.SetParent(CanvasRoot, false);					//デイリーボーナスパネルをキャンパス下に配置

		DailyBonusInst.gameObject.SetActive(false);
	}

	//---------------------------
	void Update () {
		timeElapsed += Time.deltaTime;
		if (timeElapsed < waitTime) {
			return;
		}
	
		//ログインボーナス発生
		var serverTimeDay = (uint)((GlobalObject.GetTime()-(60*60*3*1000)) / 1000 / 60 / 60 / 24);	//一日を3時開始に
		uint loginTimeDay = (uint)GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1);
		// After the flags are saved below, later frames see equal days and skip this block, so the
		// bonus is granted once per day number.
		if (serverTimeDay > loginTimeDay) {
			//ログイン日付更新、ボーナス通知
			var getBonus = string.Empty;
			DailyBonusInst.gameObject.SetActive (true);
		
			//フラグ取得
			var dailyBonusDay = GlobalObject.GetFlag ((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2);		//連続日数取得
			int dailyBonusHoshiTotal = 0;
			int dailyBonusKonpeitoTotal = 0;

			//前回のログインから一日経過
			if (serverTimeDay - loginTimeDay == 1) {
				getBonus += "通算デイリーボーナス" + (dailyBonusDay+1).ToString() + "日目\n\n";

				// Example: a streak of 2 uses index 2 and becomes 3, and a streak of 9 uses index
				// 6 and becomes 10.
				if (dailyBonusDay > 6) {
					//7日目以降は最終日のボーナス付与
					dailyBonusHoshiTotal = GlobalObject.instance.DailyBonusHoshiTotal [6];
					dailyBonusKonpeitoTotal = GlobalObject.instance.DailyBonusKonpeitoTotal [6];
				} else {
					dailyBonusHoshiTotal = GlobalObject.instance.DailyBonusHoshiTotal [dailyBonusDay % 7];
					dailyBonusKonpeitoTotal = GlobalObject.instance.DailyBonusKonpeitoTotal [dailyBonusDay % 7];
				}
				dailyBonusDay++;

				//前回ログインから二日以上経過（連続日数リセット）
			} else { 
				getBonus += "通算デイリーボーナス 1 日目\n\n";
				dailyBonusDay = 1;
				dailyBonusHoshiTotal = GlobalObject.instance.DailyBonusHoshiTotal [0];	
				dailyBonusKonpeitoTotal = GlobalObject.instance.DailyBonusKonpeitoTotal [0];
			}
		
			//デイリーボーナス付与
			Text[] texts = DailyBonusInst.GetComponentsInChildren<Text> ();
			// Rewards are applied inside this loop, once for each child Text named
			// DailyBonus_Text.
			foreach (var text in texts) {
				if (text.name == "DailyBonus_Text") {
					text.text = "\n\n";
					if (dailyBonusHoshiTotal > 0) {
						getBonus += "「<color=#23EAFFFF>ホシ×" + dailyBonusHoshiTotal.ToString () + "</color>」ゲット！\n";
						GlobalObject.gGetHoshiNumberTotal += dailyBonusHoshiTotal;
					}
					if (dailyBonusKonpeitoTotal > 0) {
						getBonus += "「<color=#23EAFFFF>こんぺいとう×" + dailyBonusKonpeitoTotal.ToString () + "</color>」ゲット！\n";
						GlobalObject.AddItem (dailyBonusKonpeitoTotal-1);
					}
					text.text = getBonus;
				}
			}

			//ログイン日付更新
			GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagDailyBonus1, (int)serverTimeDay);
			GlobalObject.SetFlag ((int)GlobalObject.EGameFlag.eGameFlagDailyBonus2, dailyBonusDay);	
			GlobalObject.SaveGameData ();
		}
	}
}
