/*
 * Runs the in-game HUD and menus for both single player and the two-sided multiplayer mode. Awake
 * subscribes to the enemy and player death events, keeps or resets the score depending on the
 * static continue flag, and loads coins, free-item counts and the sound setting from PlayerPrefs.
 * It also fits the four walls to the camera edges. OnDisable removes the same handlers and writes
 * coins back. Static fields such as score, pause, isContinue, isTutorial and isMultiplayer outlive
 * scene reloads and are also read by PlayerControl. Shop buttons spend a free-item count first and
 * coins otherwise, then call into PlayerControl or EnemyControl.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameUIControl : MonoBehaviour
{
    public Text scoreDisplay;
    /// <summary>
    /// Static, so it survives the scene reload started by DelayedWatchVideo. Awake keeps it when
    /// isContinue is set and clears it to 0 otherwise.
    /// </summary>
    public static int score;
    public GameObject gameMenu;
    public GameObject multiplayerGameMenu;
    public GameObject pauseMenu;
    public GameObject pauseMenuMultiplayer;
    public GameObject gameOverMenu;
    public GameObject multiplayerGameOverMenu;
    public GameObject exitMenu;
    public Text pauseMenuScoreDisplay;
    public Text gameOverScoreDisplay;
    public Text gameOverBestScoreDisplay;
    public Text leftPlayerScoreDisplay;
    public Text rightPlayerScoreDisplay;
    public Text timerDisplay;
    private int leftPlayerScore;
    private int rightPlayerScore;
    /// <summary>
    /// Shared pause flag that PlayerControl.Update checks before reading input. The pause menu, the
    /// exit menu and the multiplayer game-over path each set it together with Time.timeScale = 0.
    /// </summary>
    public static bool pause;
    public Sprite soundOnSprite,soundOffSprite;
    public Image soundIndicatorImage;
    public Text coinDisplay;
    /// <summary>
    /// Working copy of the PlayerPrefs "coins" value. Kills and purchases change it, and it is
    /// written back on purchase, on game over and in OnDisable.
    /// </summary>
    private int coins;
    public PlayerControl player;
    public int healthPrice;
    public int shieldPrice;
    public int icePrice;
    public GameObject ice;
    public GameObject healEffect;
    public GameObject freeHealth;
    public Text freeHealthDisplay;
    public GameObject freeFreeze;
    public Text freeFreezeDisplay;
    public GameObject freeShield;
    public Text freeShieldDisplay;
    public Transform topWall, botWall, leftWall, rightWall;
    public GameObject watchVideoButton;
    /// <summary>
    /// Set before the scene is reloaded after a rewarded video, so the next Awake keeps the score.
    /// didContinue then hides the video offer at the following game over, which allows one continue
    /// per run until Replay or GoHome clears both flags.
    /// </summary>
    public static bool isContinue;
    private static bool didContinue;
    public static bool isTutorial;
    public GameObject tutororialMenu;
    public static GameObject s_tutorialMenu;
    public GameObject tutorialDots;
    public static GameObject s_tutorialDots;
    public static bool isMultiplayer;
    public Text multiplayerLeftPlayerScore;
    public Text multiplayerRightPlayerScore;
    /// <summary>
    /// These counters survive scene loads and gate interstitial ads. Awake shows one on every
    /// second fresh start, and GoHome shows one on every third trip home.
    /// </summary>
    private static int replaysCounter;
    private static int homeCunter;
    public GameObject watchVideoMenu;
    public GameObject videoNotFinished;
    void Awake()
    {
        // Static copies let PlayerControl switch the tutorial objects through the static methods
        // below without holding a reference to this instance.
        s_tutorialMenu = tutororialMenu;
        s_tutorialDots = tutorialDots;
        EnemyControl.OnDeath += OnEnemyDeath;
        // In single player a player death ends the run; in multiplayer it only scores a point for
        // the right side. OnDisable picks the handler to remove by the same flag, so isMultiplayer
        // must not change while the scene is loaded.
        if (!isMultiplayer)
        {
            PlayerControl.OnPlayerDeath += GameOver;
        }
        else
        {
            PlayerControl.OnPlayerDeath += OnPlayerDeath;
        }
        //check if is continue
        if (!isContinue)
        {
            score = 0;
            scoreDisplay.text = "0";
            didContinue = false;
            // Example: the first fresh start makes the counter 1; the second makes it 2, which
            // shows an ad and resets the counter to 0.
            replaysCounter++;
            if (replaysCounter >= 2)
            {
                replaysCounter = 0;
                AdManager.ShowInterstitial();
            }
        }
        else
        {
            scoreDisplay.text = score.ToString();
        }

        gameMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        exitMenu.SetActive(false);
        pauseMenu.SetActive(false);
        multiplayerGameOverMenu.SetActive(false);
        // Pause and game over leave Time.timeScale at 0, and timeScale is global across scene
        // loads, so a reloaded scene has to restore it here.
        Time.timeScale = 1;
        pause = false;
        coins = PlayerPrefs.GetInt("coins");
        coinDisplay.text = coins.ToString();
        healEffect.SetActive(false);
        //check for free items
        if (PlayerPrefs.GetInt("usedFreeShield") == 0)
        {
            // Despite the key names, each "usedFree..." value holds the number of free uses left.
            // Its button is shown, with that count, only while the value is above zero.
            freeShield.SetActive(false);
        }
        else
        {
            freeShield.SetActive(true);
            freeShieldDisplay.text = PlayerPrefs.GetInt("usedFreeShield").ToString();
        }
        if (PlayerPrefs.GetInt("usedFreeHealth") == 0)
        {
            freeHealth.SetActive(false);
        }
        else
        {
            freeHealth.SetActive(true);
            freeHealthDisplay.text = PlayerPrefs.GetInt("usedFreeHealth").ToString();
        }
        if (PlayerPrefs.GetInt("usedFreeFreeze") == 0)
        {
            freeFreeze.SetActive(false);
        }
        else
        {
            freeFreeze.SetActive(true);
            freeFreezeDisplay.text = PlayerPrefs.GetInt("usedFreeFreeze").ToString();
        }
        //position wall
        Vector2 botLeftScreenPoint = Camera.main.ScreenToWorldPoint(Vector2.zero);
        // Screen corners in world space. The walls mirror these values around the origin, so they
        // line up with the screen edges only while the camera is centred on x = 0, y = 0.
        Vector2 topRightScreenPoint = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
        topWall.position = new Vector2(0, topRightScreenPoint.y);
        botWall.position = new Vector2(0, -topRightScreenPoint.y);
        leftWall.position = new Vector2(botLeftScreenPoint.x, 0);
        rightWall.position = new Vector2(-botLeftScreenPoint.x, 0);
        if (isTutorial)
        {
            //start with the tutorial
            ActivateOrDeactivateTutorialMenu(true);
            ActivateOrDeactivateTutorailDots(false);
        }
        else
        {
            ActivateOrDeactivateTutorialMenu(false);
            ActivateOrDeactivateTutorailDots(false);
        }
        // A stored 0 means sound on. A missing key also reads as 0, so sound defaults to on.
        if (PlayerPrefs.GetInt("soundOn") == 0)
        {
            soundIndicatorImage.sprite = soundOnSprite;
        }
        else
        {
            soundIndicatorImage.sprite = soundOffSprite;
        }
        //init multiplayer ui
        if (isMultiplayer)
        {
            gameMenu.SetActive(false);
            multiplayerGameMenu.SetActive(true);
            leftPlayerScoreDisplay.text = "0";
            rightPlayerScoreDisplay.text = "0";
            leftPlayerScore = 0;
            rightPlayerScore = 0;
            timerDisplay.text = "3:00";
            // A multiplayer round lasts 180 seconds; Update counts timeLeft down by one for each
            // full second that accumulates in second.
            timeLeft = 180;
            second = 0;
        }
        else
        {
            gameMenu.SetActive(true);
            multiplayerGameMenu.SetActive(false);
        }
        //check if video is available
        if (!AdManager.isVideoAvailable)
        {
            // Asks for a video check at scene start so that one may be ready by game over.
            AdManager.CheckIfVideoAvailable();
        }
    }

    public static void ActivateOrDeactivateTutorialMenu(bool state)
    {
        s_tutorialMenu.SetActive(state);
    }
    public static void ActivateOrDeactivateTutorailDots(bool state)
    {
        s_tutorialDots.SetActive(state);
    }
    public static void StopTutorial()
    {
        isTutorial = false;
    }

    /// <summary>
    /// In single player each kill adds one point and 20 coins and hides the ice overlay. In
    /// multiplayer every enemy death counts as a point for the left side.
    /// </summary>
    void OnEnemyDeath()
    {
        if (!isMultiplayer)
        {
            score++;
            scoreDisplay.text = score.ToString();
            coins += 20;
            coinDisplay.text = coins.ToString();
            ice.SetActive(false);
        }
        else
        {
            leftPlayerScore++;
            leftPlayerScoreDisplay.text = leftPlayerScore.ToString();
        }
    }
    /// <summary>
    /// Shows the game-over menu and offers the rewarded video only if this run has not already
    /// continued. If no video is ready, it asks AdManager to check and tests again 0.5 s later in
    /// CheckForVideoDelay. Best score and coins are saved here.
    /// </summary>
    void GameOver()
    {
        gameOverMenu.SetActive(true);
        gameOverScoreDisplay.text = score.ToString();
        if (!didContinue)
        {
            //check for video availability
            if (AdManager.isVideoAvailable)
            {
                watchVideoButton.SetActive(true);
            }
            else
            {
                if (!AdManager.isVideoAvailable)
                {
                    AdManager.CheckIfVideoAvailable();
                }
                watchVideoButton.SetActive(false);
                Invoke("CheckForVideoDelay", 0.5f);
            }
        }
        // A missing key reads as 0, so any positive first score becomes the best score.
        int bestScore = PlayerPrefs.GetInt("bestScore");
        if (score > bestScore)
        {
            bestScore = score;
            PlayerPrefs.SetInt("bestScore", score);
        }
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
        gameOverBestScoreDisplay.text = bestScore.ToString();
    }
    void CheckForVideoDelay()
    {
        //check for video availability after delay
        if (AdManager.isVideoAvailable)
        {
            watchVideoButton.SetActive(true);
        }
        else
        {
            watchVideoButton.SetActive(false);
        }
    }
    /// <summary>
    /// Multiplayer only: each player death adds a point for the right side.
    /// </summary>
    void OnPlayerDeath()
    {
        rightPlayerScore++;
        rightPlayerScoreDisplay.text = rightPlayerScore.ToString();
    }
    //ad
    public void WatchVideo()
    {
        watchVideoButton.SetActive(false);
        AdManager.ShowRewardVideo();
    }
    /// <summary>
    /// Continues the run after a rewarded video. The two flags make the reloaded scene keep the
    /// score and block a second continue. The availability flag is cleared, so the next game over
    /// asks AdManager again.
    /// </summary>
    public void DelayedWatchVideo()
    {
        isContinue = true;
        didContinue = true;
        SceneManager.LoadScene("GameOnePlayer");
        AdManager.isVideoAvailable = false;
    }
    public void VideoError()
    {
        videoNotFinished.SetActive(true);
    }
    /// <summary>
    /// Multiplayer countdown state: timeLeft is in whole seconds, and second gathers frame time
    /// until it reaches one second.
    /// </summary>
    int timeLeft;
    float second;
    int tmpSeconds;
    string tmpSecondsString;
    public void Update()
    {
        //back
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes an open ad dialog first. Otherwise, outside game over, it toggles the
            // exit menu, which pauses the game the same way PauseGame does. The click sound plays
            // in every case.
            if (watchVideoMenu.activeSelf)
            {
                watchVideoMenu.SetActive(false);
            }
            else if (videoNotFinished.activeSelf)
            {
                videoNotFinished.SetActive(false);
            }
            else if (!gameOverMenu.activeSelf)
            {
                if (!exitMenu.activeSelf)
                {
                    exitMenu.SetActive(true);
                    Time.timeScale = 0;
                    pause = true;
                }
                else
                {
                    ResumeGame();
                }
            }
            PlayClickSound();
        }
        //timer
        if (isMultiplayer)
        {
            // The countdown runs only while the result menu is hidden, so showing that menu at
            // zero stops the timer.
            if (!multiplayerGameOverMenu.activeSelf)
            {
                second += Time.deltaTime;
                if (second >= 1)
                {
                    // second is reset to 0 rather than reduced by 1, so the part of the frame
                    // beyond one second is dropped.
                    second = 0;
                    timeLeft--;
                    // Example: a timeLeft of 65 gives 65 % 60 = 5, padded to "05", and integer 65
                    // / 60 = 1, so the display reads 1:05.
                    tmpSeconds = Mathf.RoundToInt(timeLeft % 60);
                    if (tmpSeconds < 10)
                    {
                        tmpSecondsString = "0" + tmpSeconds;
                    }
                    else
                    {
                        tmpSecondsString = tmpSeconds.ToString();
                    }
                    timerDisplay.text = string.Empty + Mathf.RoundToInt(timeLeft / 60) + ":" + tmpSecondsString;
                    //check for game over
                    if (timeLeft == 0)
                    {
                        // At zero, both final scores are shown and play stops through timeScale 0
                        // and the pause flag.
                        multiplayerGameOverMenu.SetActive(true);
                        multiplayerLeftPlayerScore.text = leftPlayerScore.ToString();
                        multiplayerRightPlayerScore.text = rightPlayerScore.ToString();
                        Time.timeScale = 0;
                        pause = true;
                    }
                }
            }
        }
    }
    public void PauseGame()
    {
        if (!isMultiplayer)
        {
            pauseMenu.SetActive(true);
            pauseMenuScoreDisplay.text = score.ToString();
        }
        else
        {
            pauseMenuMultiplayer.SetActive(true);
        }
        Time.timeScale = 0;
        pause = true;
    }
    /// <summary>
    /// Time scale comes back at once, but pause is cleared only 0.25 s later by Resume, so input
    /// code that checks pause stays idle until then. Invoke runs on scaled time, which is why
    /// timeScale is restored before it.
    /// </summary>
    public void ResumeGame()
    {
        pauseMenu.SetActive(false);
        pauseMenuMultiplayer.SetActive(false);
        exitMenu.SetActive(false);
        Time.timeScale = 1;
        Invoke("Resume", .25f);
    }
    void Resume()
    {
        pause = false;
    }
    public void Replay()
    {
        // Clears the continue flags so the reloaded scene starts a fresh run with score 0. Awake
        // there restores timeScale.
        pause = false;
        isContinue = false;
        didContinue = false;
        SceneManager.LoadScene("GameOnePlayer");
    }
    public void GoHome()
    {
        // Clears the same run flags as Replay and resets timeScale before leaving, since a pause
        // or game-over menu may have set it to 0.
        pause = false;
        isContinue = false;
        didContinue = false;
        homeCunter++;
        if (homeCunter >= 3)
        {
            homeCunter = 0;
            AdManager.ShowInterstitial();
        }
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");

    }
    /// <summary>
    /// Flips the stored flag (0 means on, 1 means off), swaps the icon to match, mutes or enables
    /// AudioManager, and saves at once.
    /// </summary>
    public void ToggleMusic()
    {
        if (PlayerPrefs.GetInt("soundOn") == 0)
        {
            PlayerPrefs.SetInt("soundOn", 1);
            soundIndicatorImage.sprite = soundOffSprite;
            AudioManager.Instance.MuteAudio();
        }
        else
        {
            PlayerPrefs.SetInt("soundOn", 0);
            soundIndicatorImage.sprite = soundOnSprite;
            AudioManager.Instance.EnableAudio();
        }
        PlayerPrefs.Save();
    }

    //most be Main game scene
    public void BuyHealth()
    {
        // A free heal is used first whenever any remain. Coins are spent only when the free count
        // is 0 and coins cover healthPrice. Both successful paths reach the achievement counters
        // at the end; too few coins returns early without counting.
        int freeHealthLeft = PlayerPrefs.GetInt("usedFreeHealth");
        if (freeHealthLeft == 0)
        {
            freeHealth.SetActive(false);
            if (coins >= healthPrice)//buy health
            {
                AudioManager.Instance.PlayShopSound();
                HealPlayer();
                coins -= healthPrice;
                coinDisplay.text = coins.ToString();
                PlayerPrefs.SetInt("coins", coins);
            }
            else
            {
                return;
            }
        }
        else
        {
            // Example: with 2 free heals left the count becomes 1 and the button stays; from 1 it
            // becomes 0 and the button hides.
            freeHealthLeft--;
            if (freeHealthLeft <= 0)
            {
                freeHealthLeft = 0;
                freeHealth.SetActive(false);
            }
            freeHealthDisplay.text = freeHealthLeft.ToString();
            PlayerPrefs.SetInt("usedFreeHealth", freeHealthLeft);
            HealPlayer();
        }
        PlayServicesScript.IncrementUsedItems();
        PlayServicesScript.IncrementHealth100Times();
    }
    //must be main game scene
    public void HealPlayer()
    {
        // Example: health 50 becomes 130 and is clamped to 100; the bar is then redrawn from the
        // new value.
        player.health += 80;
        player.health = Mathf.Clamp(player.health, 0, 100);
        player.RefreshPlayerHealthDisplay();
        // Turning the effect off and then on re-enables it even when it is already showing.
        healEffect.SetActive(false);
        healEffect.SetActive(true);
    }
    public void BuyShield()
    {
        int freeShieldLeft = PlayerPrefs.GetInt("usedFreeShield");
        if (freeShieldLeft == 0)
        {
            freeShield.SetActive(false);
            // A purchase is refused while a shield is already up, so coins are never spent on
            // overlapping shields. The free path below keeps the same rule.
            if (coins >= shieldPrice && !player.shield.activeSelf)//buy
            {
                AudioManager.Instance.PlayShopSound();
                coins -= shieldPrice;
                coinDisplay.text = coins.ToString();
                PlayerPrefs.SetInt("coins", coins);
                ActivateShield();
            }
            else
            {
                return;
            }
        }
        else if (!player.shield.activeSelf)
        {
            freeShieldLeft--;
            if (freeShieldLeft <= 0)
            {
                freeShieldLeft = 0;
                freeShield.SetActive(false);
            }
            freeShieldDisplay.text = freeShieldLeft.ToString();
            PlayerPrefs.SetInt("usedFreeShield", freeShieldLeft);
            ActivateShield();
        }
        else
        {
            return;
        }
        PlayServicesScript.IncrementUsedItems();
        PlayServicesScript.IncrementUseShield100Times();
    }
    //must be main game scene
    public void ActivateShield()
    {
        player.ActivateShield();
    }
    public void BuyFreeze()
    {
        int freeFreezeLeft = PlayerPrefs.GetInt("usedFreeFreeze");
        if (freeFreezeLeft == 0)
        {
            // Refused while the ice is active, that is, while an earlier freeze has not timed out
            // or been ended by a kill.
            if (coins >= icePrice && !ice.activeSelf)//buy ice
            {
                AudioManager.Instance.PlayShopSound();
                coins -= icePrice;
                coinDisplay.text = coins.ToString();
                PlayerPrefs.SetInt("coins", coins);
                FreezeEnemy();
            }
            else
            {
                return;
            }
        }
        else if (!ice.activeSelf)
        {
            freeFreezeLeft--;
            if (freeFreezeLeft <= 0)
            {
                freeFreezeLeft = 0;
                freeFreeze.SetActive(false);
            }
            freeFreezeDisplay.text = freeFreezeLeft.ToString();
            PlayerPrefs.SetInt("usedFreeFreeze", freeFreezeLeft);
            FreezeEnemy();
        }
        else
        {
            return;
        }
        PlayServicesScript.IncrementUsedItems();
        PlayServicesScript.IncrementIce100Times();
    }
    //must be main game scene
    public void FreezeEnemy()
    {
        // Cancelling any pending DeactivateIce first means a freeze always lasts 4 s from the
        // latest call.
        EnemyControl.FreezeEnemy();
        ice.SetActive(true);
        CancelInvoke("DeactivateIce");
        Invoke("DeactivateIce",4.0f);
    }
    public void DeactivateIce()
    {
        ice.SetActive(false);
        EnemyControl.UnfreezeEnemy();
    }

    /// <summary>
    /// Undoes Awake's subscriptions so the static events no longer point at this instance after a
    /// scene change. It also unfreezes enemies, restores timeScale and saves coins.
    /// </summary>
    private void OnDisable()
    {
        PlayerPrefs.Save();
        Time.timeScale = 1;
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
        EnemyControl.UnfreezeEnemy();
        EnemyControl.OnDeath -= OnEnemyDeath;
        if (!isMultiplayer)
        {
            PlayerControl.OnPlayerDeath -= GameOver;
        }
        else
        {
            PlayerControl.OnPlayerDeath -= OnPlayerDeath;
        }
        
    }
    public void PlayClickSound()
    {
        AudioManager.Instance.PlayButtonClickSound();
    }
}
