// Stand-in for GoogleMobileAds.Api.MobileAds: starting the ad service. There is no network here,
// so there is nothing to start.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
