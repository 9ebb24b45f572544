/*
 * Animates a result screen, filling a score gauge and counting the score up over playTime seconds
 * while a sound plays. Setup writes the target and high scores, then starts the Play coroutine.
 * AchievePlay fires the achievement animation once, as soon as the gauge reaches full.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class ResultAnimation : MonoBehaviour
{
    [SerializeField]
    private Slider scoreSlider;

    [SerializeField]
    private Animator AchieveAnime;

    /// <summary>
    /// Keeps the achievement trigger from firing more than once.
    /// </summary>
    bool isAchievePlay;

    [SerializeField]
    private Text ScoreText;
    [SerializeField]
    private Text TargetScoreText;
    [SerializeField]
    private Text HighScoreText;

    [SerializeField]
    private AudioSource gaugeUpSound;
    [SerializeField]
    private float playTime = 2.0f;

    public void Setup(int targetScore, int nowScore, int highScore)
    {
        TargetScoreText.text = "" + targetScore;
        HighScoreText.text = "" + highScore;
        StartCoroutine(Play(targetScore, nowScore));
    }

    IEnumerator Play(int targetScore, int nowScore)
    {
        float startTime = Time.time;
        float targetTime = Time.time + playTime;

        // Scales the sound's current volume by the global sound-effect volume.
        gaugeUpSound.volume *= (float)GlobalObject.gSEVolume;
        gaugeUpSound.Play();
        while(targetTime > Time.time)
        {
            // The gauge shows progress toward the target; with nowScore 800, targetScore 1000 and
            // playTime 2, after one second it reads 0.4 and the text 400.
            scoreSlider.value = nowScore * (Time.time - startTime) / playTime / targetScore;
            ScoreText.text = "" + Mathf.Round(nowScore * (Time.time - startTime) / playTime);
            AchievePlay();
            yield return 0;
        }
        gaugeUpSound.Stop();
        // Sets exact final values, since the last loop frame stops short of the full time.
        scoreSlider.value = (float)nowScore / targetScore;
        ScoreText.text = "" + nowScore;
        AchievePlay();
    }

    void AchievePlay()
    {
        // The gauge reaches 1 when the counted score meets the target, e.g. 1000 of 1000.
        if(!isAchievePlay &&
            1.0f <= scoreSlider.value)
        {
            AchieveAnime.SetTrigger("Play");
            isAchievePlay = true;
        }
    }
}
