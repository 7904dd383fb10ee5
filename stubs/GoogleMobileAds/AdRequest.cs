// Stand-in for GoogleMobileAds.Api.AdRequest: what an ad is asked for with. It carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
