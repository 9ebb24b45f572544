/*
 * Holds line images connecting stage stars and recolors them once. Start gathers each line's
 * Image, and ChengeColor applies a color to them all on its first call.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageStarLine : MonoBehaviour {

    public Sprite useImage;

    public float Bold;
    public Color LineColor;

    public RectTransform[] targetStars;

    public RectTransform[] LineImages;
    public Image[] LineImageComp;

    private bool isChenge = true;

    void Start()
    {
        // Rebuilt from LineImages at start, replacing any Images set in the inspector.
        LineImageComp = new Image[LineImages.Length];
        for (int j = 0; j < LineImages.Length; j++)
        {
            LineImageComp[j] = LineImages[j].GetComponent<Image>();
        }
    }

    public void ChengeColor(Color _color)
    {
        // Only the first call changes the color; later calls are ignored.
        if (isChenge)
        {
            isChenge = false;
            LineColor = _color;

            for (int j = 0; j < LineImageComp.Length; j++)
            {
                LineImageComp[j].color = LineColor;
            }
        }
    }
}
