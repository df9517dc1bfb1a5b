// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): no ad is ever ready; Show reports Failed.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("Advertisement.Initialize " + appId + ": no ads here");
        }

        public static bool isReady()
        {
            return false;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Failed);
            }
        }
    }
}
