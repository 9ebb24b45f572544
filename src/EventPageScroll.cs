/*
 * Steps through a list of event texts by scrolling its own RectTransform upward one page per
 * click, then loads the next scene after the last page. OnClick starts the ScrollPlay coroutine,
 * which eases the panel toward its target and swaps the subtitle text partway through. The isPlay
 * flag stops new clicks from starting a second scroll until the current one finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class EventPageScroll : MonoBehaviour {

    private RectTransform myTrans;

    [SerializeField]
    private Text Subtitling;
    private Animator SubtitlingAnimator;


    [SerializeField]
    private string[] EventTextStr;

    /// <summary>
    /// Index into EventTextStr of the page being shown; starts at 0, which Start displays.
    /// </summary>
    private int TouchCount;

    public string nextScene;

    /// <summary>
    /// False while ScrollPlay runs; clicks are ignored until it sets this back to true.
    /// </summary>
    private bool isPlay = true;

    [SerializeField]
    private float MoveDistans = 720.0f;

    [SerializeField]
    private float TimeScale = 10.0f;

    // Use this for initialization
    void Start () {
        myTrans = GetComponent<RectTransform>();
        SubtitlingAnimator = Subtitling.transform.GetComponent<Animator>();
        Subtitling.text = EventTextStr[0];
    }
    public void OnClick()
    {
        if (isPlay)
        {
            // Scrolls on while a later page exists; from the last index, Length - 1, a click loads
            // the next scene instead.
            if (TouchCount < EventTextStr.Length -1)
            {
                TouchCount++;
                isPlay = false;
                StartCoroutine(ScrollPlay());
            }
            else if(nextScene != null)
            {
                // When the OP game flag equals 2, the menu mode is set to the option menu before
                // the scene loads.
                if (GlobalObject.GetFlag((int)GlobalObject.EGameFlag.eGameFlagOP) == 2)
                {
                    GlobalObject.gGameScene =
                        MenuControl.EMenuMode.eMenuModeOptionMenu;
                }

                SceneManager.LoadScene(nextScene, LoadSceneMode.Single);
            }
        }
    }

    IEnumerator ScrollPlay()
    {
        // The target is one page above the current position, so each scroll adds MoveDistans to y.
        float endPos = myTrans.anchoredPosition.y + MoveDistans;

        SubtitlingAnimator.SetBool("isView", false);
        bool isSubtitlingChenge = false;
        while (Mathf.Abs(endPos - myTrans.anchoredPosition.y) > 0.1)
        {
            // Each frame covers one TimeScale-th of the remaining distance; with 720 and 10, the
            // steps are 72, then 64.8, and so on until within 0.1.
            float dx = (endPos - myTrans.anchoredPosition.y) / TimeScale;
            myTrans.anchoredPosition = new Vector2(myTrans.anchoredPosition.x, myTrans.anchoredPosition.y + dx);
            if (!isSubtitlingChenge)
            {
                // The text swaps once less than half the distance remains; with TimeScale 10, 720
                // × 0.9^7 ≈ 344 falls below 360 on the seventh frame.
                if (Mathf.Abs(endPos - myTrans.anchoredPosition.y) / MoveDistans < 0.5f)
                {
                    Subtitling.text = EventTextStr[TouchCount];
                    SubtitlingAnimator.SetBool("isView", true);
                    isSubtitlingChenge = true;
                }
            }

            yield return 0;
        }

        // Snaps exactly to the target so the small leftover gap does not accumulate across pages.
        myTrans.anchoredPosition = new Vector2(myTrans.anchoredPosition.x, endPos);
        // Covers a scroll so short the loop never ran, so the new text is still shown.
        if(!isSubtitlingChenge)
        {
            Subtitling.text = EventTextStr[TouchCount];
            SubtitlingAnimator.SetBool("isView", true);
        }
        isPlay = true;
    }
}
