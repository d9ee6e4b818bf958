/*
 * Runs the bow and arrow shop. OnEnable loads coins, owned items and the equipped bow and arrow
 * from PlayerPrefs, then sets up each item's children: child 1 is shown for unowned items, child 2
 * for owned but unequipped items, and child 3 for the equipped one. BuyOrUseBow and BuyOrUseArrow
 * either equip an owned item or spend coins to buy and equip it, save to PlayerPrefs, and refresh
 * the power readout. It also shows the reward-video button through AdManager and shows
 * interstitials on a counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelScript : MonoBehaviour
{
	public Gradient powerGradient;
	public Text powerDisplay;

	public Transform[] bowItems;
	public int[] bowPrices;
	public Transform[] arrowItems;
	public int[] arrowPrices;

	/// <summary>
	/// Indexes into bowItems/arrowItems and the suffix of the bowOwned/arrowOwned PlayerPrefs keys;
	/// the default read is 0, the first item.
	/// </summary>
	int usedBow, usedArrow;
	int coins;
	public GameObject noEnoughCoinsPopup;

	public Text coinDisplay;
	public Sprite activeTabSprite, inactiveTabSprite;
	public Image bowTabImage, arrowTabImage;
	public GameObject bowTab, arrowTab;
	public Text bowText, arrowText;


	public GameObject watchVieoButton;
	public GameObject videoFinished, videoNotFinished;

	void OnEnable()
	{
		usedBow = PlayerPrefs.GetInt("usedBow");
		usedArrow = PlayerPrefs.GetInt("usedArrow");
		coins = PlayerPrefs.GetInt("coins");

		coinDisplay.text = coins.ToString();

		videoFinished.SetActive(false);
		videoNotFinished.SetActive(false);

		// Starts at 1; item 0 is always treated as owned and is set up after this loop.
		for (int i = 1; i < bowItems.Length; i++)
		{
			if (PlayerPrefs.GetInt("bowOwned" + i) == 1)
			{
				bowItems[i].GetChild(1).gameObject.SetActive(false);
				if (i == usedBow)
				{
					bowItems[i].GetChild(2).gameObject.SetActive(false);
					bowItems[i].GetChild(3).gameObject.SetActive(true);
				}
				else
				{
					bowItems[i].GetChild(2).gameObject.SetActive(true);
					bowItems[i].GetChild(3).gameObject.SetActive(false);
				}
			}
			else
			{
				if (i != 0)
				{
					bowItems[i].GetChild(1).gameObject.SetActive(true);
					bowItems[i].GetChild(2).gameObject.SetActive(false);
					bowItems[i].GetChild(3).gameObject.SetActive(false);
				}
				else
				{
					bowItems[i].GetChild(1).gameObject.SetActive(false);
					bowItems[i].GetChild(2).gameObject.SetActive(true);
					bowItems[i].GetChild(3).gameObject.SetActive(false);
				}
			}
		}

		bowItems[0].GetChild(1).gameObject.SetActive(false);
		if (usedBow == 0)
		{
			bowItems[0].GetChild(2).gameObject.SetActive(false);
			bowItems[0].GetChild(3).gameObject.SetActive(true);
		}
		else
		{
			bowItems[0].GetChild(2).gameObject.SetActive(true);
			bowItems[0].GetChild(3).gameObject.SetActive(false);
		}

		// Only owned arrows are changed here; unowned arrow entries keep whatever child state they
		// already have.
		for (int i = 1; i < arrowItems.Length; i++)
		{
			if (PlayerPrefs.GetInt("arrowOwned" + i) == 1)
			{
				arrowItems[i].GetChild(1).gameObject.SetActive(false);
				if (i == usedArrow)
				{
					arrowItems[i].GetChild(2).gameObject.SetActive(false);
					arrowItems[i].GetChild(3).gameObject.SetActive(true);
				}
				else
				{
					arrowItems[i].GetChild(2).gameObject.SetActive(true);
					arrowItems[i].GetChild(3).gameObject.SetActive(false);
				}
			}
		}

		arrowItems[0].GetChild(1).gameObject.SetActive(false);
		if (usedArrow == 0)
		{
			arrowItems[0].GetChild(2).gameObject.SetActive(false);
			arrowItems[0].GetChild(3).gameObject.SetActive(true);
		}
		else
		{
			arrowItems[0].GetChild(2).gameObject.SetActive(true);
			arrowItems[0].GetChild(3).gameObject.SetActive(false);
		}

		SwitchTabs(0);
		CalculatePower(usedBow, usedArrow);

		if (AdManager.isVideoAvailable)
		{
			watchVieoButton.SetActive(true);
		}
		else
		{
			watchVieoButton.SetActive(false);
			if (!AdManager.isVideoAvailable)
				AdManager.CheckIfVideoAvailable();

			// Rechecks half a second after asking AdManager; Invoke looks the method up by name,
			// so renaming it breaks this without a compile error.
			Invoke("ActivateVideoButtonWithDelay", 0.5f);
		}
	}

	void ActivateVideoButtonWithDelay()
	{
		if (AdManager.isVideoAvailable)
		{
			watchVieoButton.SetActive(true);
		}
		else
		{
			watchVieoButton.SetActive(false);
		}

	}

	public void WatchVideo()
	{
		watchVieoButton.SetActive(false);
		AdManager.ShowRewardVideo();
	}


	/// <summary>
	/// Grants a fixed 100 coins and saves at once, then refreshes the coin display of the UIControl
	/// that FindObjectOfType finds in the scene.
	/// </summary>
	public void AwardPlayer()
	{
		coins += 100;
		coinDisplay.text = coins.ToString();

		PlayerPrefs.SetInt("coins", coins);
		PlayerPrefs.Save();

		FindObjectOfType<UIControl>().RefreshCoinDisplay();
		videoFinished.SetActive(true);
		videoNotFinished.SetActive(false);
	}

	public void VideoNotFinished()
	{
		videoNotFinished.SetActive(true);
		videoFinished.SetActive(false);
	}


	/// <summary>
	/// id indexes bowItems, bowPrices and the bowOwned key. Example: with 300 coins and a price of
	/// 250, the bow is marked owned, coins drop to 50, and it becomes equipped. With too few coins
	/// only the popup appears, and the power is recomputed unchanged.
	/// </summary>
	public void BuyOrUseBow(int id)
	{
		// Re-selecting the equipped bow does nothing, not even a power refresh.
		if (usedBow == id)
			return;

		if (PlayerPrefs.GetInt("bowOwned" + id) == 1)
		{
			bowItems[usedBow].GetChild(2).gameObject.SetActive(true);
			bowItems[usedBow].GetChild(3).gameObject.SetActive(false);


			usedBow = id;
			PlayerPrefs.SetInt("usedBow", id);

			bowItems[usedBow].GetChild(1).gameObject.SetActive(false);
			bowItems[usedBow].GetChild(2).gameObject.SetActive(false);
			bowItems[usedBow].GetChild(3).gameObject.SetActive(true);

		}
		else
		{
			if (coins >= bowPrices[id])
			{
				AudioManager.Instance.PlayShopSound();

				coins -= bowPrices[id];
				coinDisplay.text = coins.ToString();
				PlayerPrefs.SetInt("bowOwned" + id, 1);

				PlayerPrefs.SetInt("coins", coins);
				PlayerPrefs.Save();

				bowItems[usedBow].GetChild(1).gameObject.SetActive(false);
				bowItems[usedBow].GetChild(2).gameObject.SetActive(true);
				bowItems[usedBow].GetChild(3).gameObject.SetActive(false);

				usedBow = id;

				bowItems[usedBow].GetChild(1).gameObject.SetActive(false);
				bowItems[usedBow].GetChild(2).gameObject.SetActive(false);
				bowItems[usedBow].GetChild(3).gameObject.SetActive(true);

				PlayerPrefs.SetInt("usedBow", usedBow);

				PlayerPrefs.Save();
			}
			else
			{
				noEnoughCoinsPopup.SetActive(true);
			}
		}

		CalculatePower(usedBow, usedArrow);
	}


	/// <summary>
	/// Mirrors BuyOrUseBow for arrows; here the owned flag is written before coins are deducted,
	/// and both are saved by the same Save call.
	/// </summary>
	public void BuyOrUseArrow(int id)
	{
		if (usedArrow == id)
			return;

		if (PlayerPrefs.GetInt("arrowOwned" + id) == 1)
		{
			arrowItems[usedArrow].GetChild(2).gameObject.SetActive(true);
			arrowItems[usedArrow].GetChild(3).gameObject.SetActive(false);


			usedArrow = id;
			PlayerPrefs.SetInt("usedArrow", id);

			arrowItems[usedArrow].GetChild(1).gameObject.SetActive(false);
			arrowItems[usedArrow].GetChild(2).gameObject.SetActive(false);
			arrowItems[usedArrow].GetChild(3).gameObject.SetActive(true);

		}
		else
		{
			if (coins >= arrowPrices[id])
			{

				AudioManager.Instance.PlayShopSound();


				PlayerPrefs.SetInt("arrowOwned" + id, 1);

				coins -= arrowPrices[id];
				coinDisplay.text = coins.ToString();
				PlayerPrefs.SetInt("coins", coins);

				arrowItems[usedArrow].GetChild(1).gameObject.SetActive(false);
				arrowItems[usedArrow].GetChild(2).gameObject.SetActive(true);
				arrowItems[usedArrow].GetChild(3).gameObject.SetActive(false);

				usedArrow = id;

				arrowItems[usedArrow].GetChild(1).gameObject.SetActive(false);
				arrowItems[usedArrow].GetChild(2).gameObject.SetActive(false);
				arrowItems[usedArrow].GetChild(3).gameObject.SetActive(true);

				PlayerPrefs.SetInt("usedArrow", usedArrow);

				PlayerPrefs.Save();
			}
			else
			{
				noEnoughCoinsPopup.SetActive(true);
			}
		}
		CalculatePower(usedBow, usedArrow);
	}

	/// <summary>
	/// 0 shows the bow tab; any other value shows the arrow tab.
	/// </summary>
	public void SwitchTabs(int tabId)
	{
		if (tabId == 0)
		{
			bowTab.SetActive(true);
			arrowTab.SetActive(false);
			bowTabImage.sprite = activeTabSprite;
			arrowTabImage.sprite = inactiveTabSprite;
			bowText.color = Color.black;
			arrowText.color = Color.white;
		}
		else
		{
			bowTab.SetActive(false);
			arrowTab.SetActive(true);
			bowTabImage.sprite = inactiveTabSprite;
			arrowTabImage.sprite = activeTabSprite;
			bowText.color = Color.white;
			arrowText.color = Color.black;
		}
	}

	int power;
	/// <summary>
	/// The bow adds 10 to 30 in steps of 5 for ids 0 to 4, and the arrow adds 5 to 25; ids outside
	/// 0 to 4 add nothing. Example: bow 2 and arrow 3 give 20 + 20 = 40; the highest is 30 + 25 =
	/// 55.
	/// </summary>
	void CalculatePower(int _bow, int _arrow)
	{
		power = 0;

		if (_bow == 0)
		{
			power += 10;
		}
		else if (_bow == 1)
		{
			power += 15;
		}
		else if (_bow == 2)
		{
			power += 20;
		}
		else if (_bow == 3)
		{
			power += 25;
		}
		else if (_bow == 4)
		{
			power += 30;
		}


		if (_arrow == 0)
		{
			power += 5;
		}
		else if (_arrow == 1)
		{
			power += 10;
		}
		else if (_arrow == 2)
		{
			power += 15;
		}
		else if (_arrow == 3)
		{
			power += 20;
		}
		else if (_arrow == 4)
		{
			power += 25;
		}

		powerDisplay.text = power.ToString();
	}

	/// <summary>
	/// Static, so it is shared by all instances and kept while the game runs. Starting at 2 makes
	/// the first close go to 3 and show an ad; after the reset, closes go 0→1 (no ad) and then 1→2
	/// (ad), so one ad shows for every second close.
	/// </summary>
	static int counter = 2;
	void OnDisable()
	{
		counter++;
		if (counter >= 2)
		{
			counter = 0;
			AdManager.ShowInterstitial();
		}
	}

	/// <summary>
	/// Same every-second-call pattern, with its own counter, for the settings menu.
	/// </summary>
	static int counterSettings = 2;
	public void SettingsMenuInterstitial()
	{
		counterSettings++;
		if (counterSettings >= 2)
		{
			counterSettings = 0;
			AdManager.ShowInterstitial();
		}
	}
}
