/*
 * Shows a number as a sprite by picking an entry from NumberImages and assigning it to this
 * object's Image. SetUp clamps the requested number into the array's index range first.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumToImage : MonoBehaviour {

    public Sprite[] NumberImages;

    public int Number = 1;

    /// <summary>
    /// Runs when the value changes in the inspector, so the sprite updates in the editor.
    /// </summary>
    void OnValidate()
    {
        SetUp(Number);
    }

    public void SetUp(int Num)
    {
        // Clamps out-of-range input: with 10 sprites, 12 becomes 9 and -3 becomes 0.
        if(Num >= NumberImages.Length)
        {
            Number = NumberImages.Length - 1;
        }
        else if(Num < 0)
        {
            Number = 0;
        }
        else
        {
            Number = Num;
        }

        GetComponent<Image>().sprite = NumberImages[Number];
    }
}
