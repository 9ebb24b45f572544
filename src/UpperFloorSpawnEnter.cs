/*
 * When the Player enters this trigger, it starts scrolling on every UpperFloorSpawn listed in
 * sendSpawns by calling SetIsPlay(true).
 */
using UnityEngine;

public class UpperFloorSpawnEnter : MonoBehaviour {

	/// <summary>
	/// マップに登場するときすでに出ている床に送りたいとき使う(true)
	/// </summary>

	public UpperFloorSpawn[] sendSpawns;

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Player")) {
			for (int j = 0; j < sendSpawns.Length; ++j) {
				sendSpawns [j].SetIsPlay (true);
			}
		}
	}
}
