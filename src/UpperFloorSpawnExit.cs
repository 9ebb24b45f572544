/*
 * When the Player enters this trigger, it stops scrolling and respawning on every UpperFloorSpawn
 * in sendSpawns by calling SetIsPlay(false).
 */
using UnityEngine;

public class UpperFloorSpawnExit : MonoBehaviour {

	/// <summary>
	/// マップから出るときすぐに床を消したいとき使う(false)
	/// </summary>

	public UpperFloorSpawn[] sendSpawns;

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Player")) {
			for (int j = 0; j < sendSpawns.Length; ++j) {
				sendSpawns [j].SetIsPlay (false);
			}
		}
	}
}
