using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu: coin display, sign-in, saved sound setting and the buttons that start a game.
/// </summary>
public class UIControl : MonoBehaviour
{
    public static UIControl Instance;
    public Text coinDisplay;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { });
        //soundOn 1 means muted
        if (PlayerPrefs.GetInt("soundOn") == 1)
        {
            AudioManager.Instance.MuteAudio();
        }
        else
        {
            AudioManager.Instance.EnableAudio();
        }
        RefreshCoinDisplay();
    }

    public void RefreshCoinDisplay()
    {
        coinDisplay.text = PlayerPrefs.GetInt("coins").ToString();
    }

    public void PlayGame()
    {
        StartGame(false, false);
    }

    public void PlayTutorial()
    {
        StartGame(true, false);
    }

    public void PlayMultiplayer()
    {
        StartGame(false, true);
    }

    void StartGame(bool tutorial, bool multiplayer)
    {
        GameUIControl.isTutorial = tutorial;
        GameUIControl.isMultiplayer = multiplayer;
        GameUIControl.isContinue = false;
        SceneManager.LoadScene("GameOnePlayer");
    }
}
