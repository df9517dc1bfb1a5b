// Stand-in for GoogleMobileAds.Api.BannerView (AdMob plugin): a banner whose ad never loads. IsShown records
// whether the game last showed (Show) or hid (Hide) it; a new banner view is shown, as the plugin places it.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            IsShown = true;
        }

        public bool IsShown { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: banner ad failed to load (no ads here)");
        }

        public void Show()
        {
            IsShown = true;
        }

        public void Hide()
        {
            IsShown = false;
        }
    }
}
