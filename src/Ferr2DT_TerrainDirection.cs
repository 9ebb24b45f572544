/*
 * Four directions numbered 0 to 3, plus None set to 100.
 */
using UnityEngine;

public enum Ferr2DT_TerrainDirection {
	Top,
	Left,
	Right,
	Bottom,
	None = 100
}
