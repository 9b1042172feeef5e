// A plain stand-in for Unity's ad service, not a rebuild of it: it always has an ad ready, prints the
// ad it would show and reports it watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show() => Show("video", new ShowOptions());

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad stand-in] " + placementId + " shown to the end");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
