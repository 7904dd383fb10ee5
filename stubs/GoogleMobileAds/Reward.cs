// Stand-in for GoogleMobileAds.Api.Reward: what a rewarded video hands out when it is watched.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public double Amount { get; set; }
    }
}
