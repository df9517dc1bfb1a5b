// Stand-in for GoogleMobileAds.Api.InterstitialAd (AdMob plugin): a full-screen ad that never loads, so never shows.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: interstitial ad failed to load (no ads here)");
        }
    }
}
