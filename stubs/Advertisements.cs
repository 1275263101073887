// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: ready once initialized; a
// shown ad plays to the end at once.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult { Finished }

public class ShowOptions
{
    public Action<ShowResult> resultCallback;
}

public static class Advertisement
{
    internal static bool isInitialized;

    public static void Initialize(string gameId, bool testMode) => isInitialized = true;
    public static bool IsReady() => isInitialized;
    public static void Show(string placementId, ShowOptions options) => options.resultCallback?.Invoke(ShowResult.Finished);
}
