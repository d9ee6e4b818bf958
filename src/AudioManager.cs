/*
 * Plays the game's sound effects and background music through one object that stays loaded across
 * scenes and that other scripts reach through the static Instance, as BowControl does. Music runs
 * on one AudioSource. Every effect clip goes through the second source with PlayOneShot, so
 * effects overlap instead of cutting each other off, and muting treats the two sources
 * differently.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject, so callers keep reaching
    /// the first instance.
    /// </summary>
    public static AudioManager Instance;

    //all indvidual sounds
    public AudioClip buttonClickSound;
    public AudioClip gameOverSound;
    public AudioClip drawBowSound;
    public AudioClip fireArrowSound;
    public AudioClip fireArrowSound2;
    public AudioClip headshotSound;
    public AudioClip enemyHitSound;
    public AudioClip enemyKilledSound;
    public AudioClip powerUpCollect;
    public AudioClip shopSound;
    public AudioClip dailyCollectSound;
    public AudioClip noEnoughCoinsSound;
    public AudioClip dailyRewardInPanel;
    public AudioClip spinSound;
    public AudioClip spinDoneSound;
    public AudioClip timerTickSound;

    //aduio soruces
    public AudioSource musicAsrc, effectsAsrc;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        // Keeps the object alive across scene loads, so the clips and sources assigned here remain
        // available after a scene change.
        DontDestroyOnLoad(gameObject);
    }

    public void MuteAudio()
    {
        // Stop resets playback, unlike Pause, so EnableAudio restarts the music from its
        // beginning; effects are only muted, so one-shots fired meanwhile play silently.
        musicAsrc.Stop();
        effectsAsrc.mute = true;
    }
    public void EnableAudio()
    {
        musicAsrc.Play();
        effectsAsrc.mute = false;
    }

    //play sounds methods below
    public void PlayButtonClickSound()
    {
        effectsAsrc.PlayOneShot(buttonClickSound);
    }
    public void PlayGameOverSound()
    {
        effectsAsrc.PlayOneShot(gameOverSound);
    }
    public void PlayDrawBowSound()
    {
        effectsAsrc.PlayOneShot(drawBowSound);
    }
    public void PlayFireArrowSound()
    {

        // Random.Range with integer bounds excludes the upper bound, so this yields 0 or 1 and
        // each firing clip is picked about half the time.
        if (Random.Range(0, 2) == 0)
        {
            effectsAsrc.PlayOneShot(fireArrowSound);
        }
        else
        {
            effectsAsrc.PlayOneShot(fireArrowSound2);
        }
    }
    public void PlayHeadshotSound()
    {
        effectsAsrc.PlayOneShot(headshotSound);
    }
    public void PlayEnemyHitSound()
    {
        effectsAsrc.PlayOneShot(enemyHitSound);

    }
    public void PlayEnemyKilledSound()
    {
        effectsAsrc.PlayOneShot(enemyKilledSound);
    }
    public void PlayPowerUpCollectSound()
    {
        effectsAsrc.PlayOneShot(powerUpCollect);
    }
    public void PlayShopSound()
    {
        effectsAsrc.PlayOneShot(shopSound);
    }
    public void PlayDailyCollectSound()
    {
        effectsAsrc.PlayOneShot(dailyCollectSound);
    }
    public void PlayNoEnoughCoins()
    {
        effectsAsrc.PlayOneShot(noEnoughCoinsSound);
    }
    public void PlayPanelInSound()
    {
        effectsAsrc.PlayOneShot(dailyRewardInPanel);
    }
    public void PlaySpinSound()
    {
        effectsAsrc.PlayOneShot(spinSound);
    }
    public void PlaySpinDoneSound()
    {
        effectsAsrc.PlayOneShot(spinDoneSound);
    }
    public void PlayTimerTickSound()
    {
        effectsAsrc.PlayOneShot(timerTickSound);
    }

}
