// Stand-in for the Unity Ads service: shows no ad; it prints the placement and answers at once with
// the result that Answer gives (Finished unless a test sets it).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static Func<ShowResult> Answer = () => ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Log("ad: " + placementId);
            options.resultCallback(Answer());
        }
    }
}
