// Stand-in for GoogleMobileAds.Api.RewardBasedVideoAd: the one rewarded video. A video loads at
// once; showing it opens it (a line printed, as the screen would show it), rewards it (amount: environment variable GAME_AD_REWARD, default 10)
// and closes it, after which it must be loaded again. ShownCount is for the host and tests.
using System;
using System.Globalization;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        // Made on first use, so a fresh start (statics reset) gets a new one.
        static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        public static int ShownCount;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        bool loaded;

        RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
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
            Console.WriteLine("-- ad: a rewarded video is shown --");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            string setting = Environment.GetEnvironmentVariable("GAME_AD_REWARD");
            double amount = string.IsNullOrEmpty(setting) ? 10 : double.Parse(setting, CultureInfo.InvariantCulture);
            OnAdRewarded?.Invoke(this, new Reward { Amount = amount });
            // Unloaded before Closed, so a handler that reloads on close gets a fresh video.
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
