using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance;
    public int score;
    int streak = 1;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Only the last score resets at the start of a game. HighScore is kept.
    /// </summary>
    void Start()
    {
        score = 0;
        PlayerPrefs.SetInt("Score", 0);

    }
    /// <summary>
    /// Each call adds one more than the last, so three quick calls score 2+3+4 = 9. A streak ends
    /// two seconds after its first call, when that call's coroutine sets streak back to 1.
    /// </summary>
    public void IncrementScore()
    {
        streak++;
        StartCoroutine(ScoreIncreasing());
    }
    IEnumerator ScoreIncreasing()
    {
        score += streak;
        yield return new WaitForSeconds(2f);
        streak = 1;
    }
    public void StopScore()
    {
        PlayerPrefs.SetInt("Score", score);
        // With no stored HighScore yet, any score, even 0, becomes the best.
        if (PlayerPrefs.HasKey("HighScore"))
        {
            if (score > PlayerPrefs.GetInt("HighScore"))
            {
                PlayerPrefs.SetInt("HighScore", score);
            }
        }
        else
        {
            PlayerPrefs.SetInt("HighScore", score);
        }

    }
  
}
