/*
 * Decides, each time its panel object is enabled, whether today's daily reward can be claimed and
 * whether the reward streak continues, using weekday names stored in PlayerPrefs under
 * lastCollect. A claim on the same weekday destroys the panel at once. A claim on the previous
 * weekday keeps the saved currentReward, and any other gap resets it to 0. CollectReward credits
 * 100 coins once, records today, and on device calls a method named SetDailyRewardNotif on the
 * Android activity.
 */
using UnityEngine;
using System;

public class DailyChallangeScript : MonoBehaviour
{
    private int currentReward;
    private bool collected;

    public void OnEnable()
    {
        // Read before the seeding below, so on a first run the seed only affects later enables,
        // not this one.
        string lastCollect = PlayerPrefs.GetString("lastCollect");
        if (!PlayerPrefs.HasKey("lastCollect"))
        {
            // Adding 6 mod 7 gives yesterday's weekday: Monday (1) gives 0, Sunday, and Sunday (0)
            // gives 6, Saturday.
            PlayerPrefs.SetString("lastCollect", ((DayOfWeek)(((int)DateTime.Now.DayOfWeek + 6) % 7)).ToString());
            Debug.Log(PlayerPrefs.GetString("lastCollect"));
            PlayerPrefs.Save();
        }

        // Only weekday names are stored and compared; no date is kept.
        if (lastCollect == DateTime.Now.DayOfWeek.ToString())
        {
            Debug.Log("same day");
            Destroy(gameObject);
            return;
        }
        //show next reward just one time, switch day of week
        switch (DateTime.Now.DayOfWeek)
        {
            // Each case treats a claim on the previous weekday as an unbroken streak and passes
            // false; anything else resets.
            case DayOfWeek.Monday:
                if (lastCollect == DayOfWeek.Sunday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowPanel(true);
                }
                break;
            case DayOfWeek.Tuesday:
                if (lastCollect == DayOfWeek.Monday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    //reset all reward
                    ShowPanel(true);
                }
                break;
            case DayOfWeek.Wednesday:
                if (lastCollect == DayOfWeek.Tuesday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowPanel(true);
                }
                break;
            case DayOfWeek.Thursday:
                if (lastCollect == DayOfWeek.Wednesday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowPanel(true);
                }
                break;
            case DayOfWeek.Friday:
                if (lastCollect == DayOfWeek.Thursday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowPanel(true);
                }
                break;
            case DayOfWeek.Saturday:
                if (lastCollect == DayOfWeek.Friday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowPanel(true);
                }
                break;
            case DayOfWeek.Sunday:
                if (lastCollect == DayOfWeek.Saturday.ToString())
                {
                    ShowPanel(false);
                }
                else
                {
                    ShowPanel(true);
                }
                break;
            default:
                print("Incorrect intelligence level.");
                break;
        }

    }

    /// <summary>
    /// Only performs the streak reset; when reset is false nothing changes.
    /// </summary>
    private void ShowPanel(bool reset = false)
    {
        if (reset)
        {
            PlayerPrefs.SetInt("currentReward", 0);
        }

    }

    public void CollectReward()
    {
        // The collected flag makes repeated taps credit coins only once, yet the panel is
        // destroyed on every call.
        if (!collected)
        {
            collected = true;
            PlayerPrefs.SetString("lastCollect", System.DateTime.Now.DayOfWeek.ToString());
            currentReward++;
            //add 100 coins
            int coins = PlayerPrefs.GetInt("coins");
            coins += 100;
            PlayerPrefs.SetInt("coins", coins);
            PlayerPrefs.Save();
            UIControl.Instance.RefreshCoinDisplay();
            // Skipped in the editor; on device the Unity player's current Android activity is
            // asked to run SetDailyRewardNotif with one empty string argument, and the using
            // blocks dispose both Java handles.
            if (!Application.isEditor)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject unityActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        unityActivity.Call("SetDailyRewardNotif", new object[] { string.Empty });
                    }
                }
            }
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Adds amount to the usedFreeFreeze count in PlayerPrefs without saving; AddShield and AddLife
    /// do the same for their own keys.
    /// </summary>
    private void AddFreeze(int amount)
    {
        int freezeAmount = PlayerPrefs.GetInt("usedFreeFreeze");
        freezeAmount = freezeAmount + amount;
        PlayerPrefs.SetInt("usedFreeFreeze", freezeAmount);
    }

    private void AddShield(int amount)
    {
        int shieldAmount = PlayerPrefs.GetInt("usedFreeShield");
        shieldAmount = shieldAmount + amount;
        PlayerPrefs.SetInt("usedFreeShield", shieldAmount);
    }
    private void AddLife(int amount)
    {
        int lifeAmount = PlayerPrefs.GetInt("usedFreeHealth");
        lifeAmount = lifeAmount + amount;
        PlayerPrefs.SetInt("usedFreeHealth", lifeAmount);
    }

}
