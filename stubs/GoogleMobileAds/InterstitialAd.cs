// Stand-in for GoogleMobileAds.Api.InterstitialAd: a full-screen ad for one ad unit. It loads at
// once; showing it prints a line, as the screen would show the ad, and closes it at once, after which
// it must be loaded again. ShownCount counts the shows of every interstitial, for the host and tests.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public static int ShownCount;

        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            ShownCount++;
            Console.WriteLine("-- ad: an interstitial is shown --");
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
