// Stand-ins for the services the game talks to, which cannot be reached here: Unity Ads, Unity
// Analytics, the platform leaderboard behind Social, and the AdMob ad manager. Each prints what it
// was asked to do; the host says whether an ad is ready and whether the player is signed in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Stand-in: while false, every report fails.</summary>
        public static bool signedIn = true;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("leaderboard " + board + ": score " + score + (signedIn ? "" : " failed"));
            callback(signedIn);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("achievement " + achievementID + ": " + progress + "%" + (signedIn ? "" : " failed"));
            callback(signedIn);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Stand-in: whether the ad network has an ad to show.</summary>
        public static bool ready = true;

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        /// <summary>The stand-in's player always watches to the end.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad shown: " + placementId);
            options?.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

public class AdMobAdManager
{
    public static readonly AdMobAdManager instance = new AdMobAdManager();

    public void ShowInterstitial(bool value)
    {
        Console.WriteLine("interstitial shown");
    }
}
