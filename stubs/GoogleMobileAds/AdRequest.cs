// Stand-in for GoogleMobileAds.Api.AdRequest / AdSize / AdPosition (AdMob plugin): what an ad request is made of.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        BottomLeft,
    }

    public class AdSize
    {
        // The 300 x 250 medium rectangle.
        public static readonly AdSize IABBanner = new AdSize();

        private AdSize()
        {
        }
    }

    public class AdRequest
    {
        private AdRequest()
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
