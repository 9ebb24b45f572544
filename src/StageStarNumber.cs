/*
 * Writes one number to up to three displays: two texts and a sprite-based number. Set skips any
 * display left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageStarNumber : MonoBehaviour {
    public Text NonNumber;
    public Text NormalNumber;
    public NumToImage PerfectNumber;

    public int Number = 1;

    /// <summary>
    /// Refreshes in the editor whenever a value changes in the inspector.
    /// </summary>
    void OnValidate()
    {
        Set();
    }

    public void Set()
    {
        if(NonNumber != null)
        {
            NonNumber.text = "" + Number;
        }
        if(NormalNumber != null)
        {
            NormalNumber.text = "" + Number;
        }
        if(PerfectNumber != null)
        {
            // The sprite display clamps the number to the sprites it has, so it may differ from
            // the texts.
            PerfectNumber.SetUp(Number);
        }
    }

    // Use this for initialization
    void Start()
    {
        Set();
    }
}
