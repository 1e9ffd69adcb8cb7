/*
 * Tracks the current run's longest chain, units recruited and time survived. It keeps the best of
 * each in PlayerPrefs and writes the run and best values to two text fields at game over.
 * StartTimer must run before StopTimeAndUpdateScore so the clock and counters are reset.
 */
using UnityEngine;
using TMPro;

public class ScoreController : MonoBehaviour
{
    public int GreatestChain;
    public int TotalRecruited;
    public float TimeSurvived;

    public TextMeshProUGUI Score;
    public TextMeshProUGUI HighScore;
    #region Singleton

    public static ScoreController Instance { get; private set; }
    #endregion

    float clock = 0f;
    void Awake()
    {
        Instance = this;
    }

    public void UpdateGreatestChain(int chainLength)
    {
        if(chainLength > GreatestChain)
        {
            GreatestChain = chainLength;
        }
        // PlayerPrefs returns 0 for a missing key, so the first run always stores its values.
        if(GreatestChain > PlayerPrefs.GetInt("GreatestChain"))
        {
            PlayerPrefs.SetInt("GreatestChain", GreatestChain);
            PlayerPrefs.Save();
        }
    }

    public void IncreaseRecruitedScore()
    {
        TotalRecruited++;
        if(TotalRecruited > PlayerPrefs.GetInt("TotalRecruited"))
        {
            PlayerPrefs.SetInt("TotalRecruited", TotalRecruited);
            PlayerPrefs.Save();
        }
    }

    public void StartTimer()
    {
        TotalRecruited = 0;
        GreatestChain = 0;
        // Records the starting chain of two as the first greatest chain.
        UpdateGreatestChain(2);
        clock = Time.time;
    }

    void StopTimer()
    {
        TimeSurvived = Time.time - clock;
        if (TimeSurvived > PlayerPrefs.GetFloat("TimeSurvived"))
        {
            PlayerPrefs.SetFloat("TimeSurvived", TimeSurvived);
            PlayerPrefs.Save();
        }
    }

    public void StopTimeAndUpdateScore()
    {
        StopTimer();
        Score.text = GetScore();
        HighScore.text = GetHighScore();

        // Also stops all loop sounds at game over.
        MusicController.Instance.StopLoopSounds();
    }

    private string GetScore()
    {
        // Shows, in order, the chain, recruited count and time, each on its own line under the
        // heading.
        return string.Format("Score\n{0}\n{1}\n{2}", GreatestChain, TotalRecruited, FormatTime(TimeSurvived));
    }

    private string GetHighScore()
    {
        return string.Format("High Score\n{0}\n{1}\n{2}", PlayerPrefs.GetInt("GreatestChain"), PlayerPrefs.GetInt("TotalRecruited"), FormatTime(PlayerPrefs.GetFloat("TimeSurvived")));
    }

    private string FormatTime(float time)
    {
        // For 125.5 seconds: minutes 2, seconds 5, milliseconds 500, which gives "02:05:500".
        int minutes = (int)time / 60;
        int seconds = (int)time - 60 * minutes;
        int milliseconds = (int)(1000 * (time - minutes * 60 - seconds));
        return string.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);
    }
}
