/*
 * Applies one chosen color to several star lines, each of which accepts only its first color
 * change.
 */
using UnityEngine;

public class StageStarLineColorChenge : MonoBehaviour {
    public StageStarLine[] chengeObj;

    public Color chengeColor;

	public void StarLineChengeColor()
    {
        foreach(var obj in chengeObj)
        {
            obj.ChengeColor(chengeColor);
        }
    }
}
