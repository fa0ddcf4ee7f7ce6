using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    // Seconds between gravity steps.
    public float timeMove;
    public bool isInGame;
    // Set by the on-screen buttons.
    public bool pressLeft;
    public bool pressRight;
    public bool pressRotate;
    public bool pressDown;

    public Text scoreText;
    public Text levelText;
    public Text lineText;
    public Image predictImage;
    int level = 1;
    int line;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// Begins the game with the first piece; that piece's own Start makes the next-piece preview.
    /// </summary>
    void Start()
    {
        isInGame = true;
        SpawningGameObject.instance.RandomSpawning(true);
    }
    public void GameOver()
    {
        isInGame = false;
        ScoreManager.instance.StopScore();
    }
    public void ScoreText()
    {
        scoreText.text = ScoreManager.instance.score.ToString();
    }
    /// <summary>
    /// A level for each ten points. Each rise makes the pieces fall faster.
    /// </summary>
    public void CheckLevel()
    {
        int newLevel = ScoreManager.instance.score / 10 + 1;
        if (newLevel > level)
        {
            level = newLevel;
            timeMove *= 0.8f;
            levelText.text = level.ToString();
        }
    }
    public void CountLine()
    {
        line++;
        lineText.text = line.ToString();
    }
    public void DisplayPredict(Sprite sprite)
    {
        predictImage.sprite = sprite;
    }
    public void PauseGameWhenShare()
    {
        Time.timeScale = 0;
    }
}
