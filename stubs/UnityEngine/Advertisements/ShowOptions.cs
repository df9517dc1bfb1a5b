// Stand-in for Unity Ads (UnityEngine.Advertisements.ShowOptions / ShowResult): the callback told how an ad ended.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
