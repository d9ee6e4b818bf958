// Stand-in for the game's ad service (AdManager): no ads are shown; a reward video is always watched to the end once one is made ready.
using UnityEngine;

public static class AdManager
{
    public static bool isVideoAvailable;

    public static void ShowInterstitial()
    {
        System.Console.WriteLine("[ad] interstitial would show here");
    }

    public static void CheckIfVideoAvailable()
    {
        isVideoAvailable = true;
    }

    // Reports the result to the screen that asked: the open shop panel, else the game.
    public static void ShowRewardVideo()
    {
        ShopPanelScript shop = Object.FindObjectOfType<ShopPanelScript>();
        GameUIControl game = shop == null ? Object.FindObjectOfType<GameUIControl>() : null;
        if (isVideoAvailable)
        {
            isVideoAvailable = false;
            System.Console.WriteLine("[ad] reward video watched");
            if (shop != null) shop.AwardPlayer();
            else if (game != null) game.DelayedWatchVideo();
        }
        else
        {
            System.Console.WriteLine("[ad] no reward video ready");
            if (shop != null) shop.VideoNotFinished();
            else if (game != null) game.VideoError();
        }
    }
}
