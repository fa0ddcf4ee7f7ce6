using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Kept alive across scene loads, so one object owns the Facebook SDK callbacks for the whole
/// session.
/// </summary>
public class m_FBController : MonoBehaviour
{
    public static m_FBController instance;
    private void Awake()
    {
        CreateInstance();
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }
    /// <summary>
    /// Only the first instance survives. Destroy takes effect after this frame, so Awake still runs
    /// on a duplicate, and the IsInitialized check keeps FB.Init from running twice.
    /// </summary>
    private void CreateInstance()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Zero time scale stops everything driven by scaled time while the SDK covers the game.
    /// Showing the game again always sets it back to 1, even if the game was paused before.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }
    public void ShareFB()
    {
        // Pause first, so no piece keeps falling behind the share dialog.
        UIManager.instance.PauseGameWhenShare();
        string content = "I scored " + ScoreManager.instance.score + " on Brick Game Classic 1984. Can you beat my score?";
        System.Uri link = new System.Uri("https://play.google.com/store/apps/details?id=com.example.brickgameclassic");
        System.Uri image = new System.Uri("https://i.imgur.com/WS3wpqI.png");
        FB.ShareLink(link,content, "Enjoy your game.", image, ShareCallback);
    }
    void ShareCallback(IShareResult result)
    {

    }
}
