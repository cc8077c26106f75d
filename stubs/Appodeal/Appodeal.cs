// Stand-in for Appodeal's AppodealAds.Unity.Api.Appodeal: records every call ("initialize:135", "show:8",
// "hide:4"); no ad is ever shown.
using System.Collections.Generic;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        /// <summary>The calls made so far, in order.</summary>
        public static readonly List<string> calls = new List<string>();

        public static void initialize(string appKey, int adTypes) { calls.Add("initialize:" + adTypes); }
        /// <summary>Records the call; answers false since no ad is shown.</summary>
        public static bool show(int adTypes) { calls.Add("show:" + adTypes); return false; }
        public static void hide(int adTypes) { calls.Add("hide:" + adTypes); }
    }
}
