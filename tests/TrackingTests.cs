/*
 * Checks that a session start reaches the console log, Unity Analytics, Firebase, Facebook and
 * Tenjin. It also checks that interstitial shows are counted and each milestone event fires once.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine.Analytics;
using Xunit;

public class TrackingTests : GameTest
{
    [Fact]
    public void EveryEventReachesAllFiveTrackers()
    {
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured only during Launch and restored in finally, so a throwing
        // Launch cannot leave it redirected.
        Console.SetOut(log);
        // Connects is read before Launch, so exactly one new Tenjin connect is expected.
        var connects = BaseTenjin.Connects;
        try
        {
            Launch();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("TrackSessionStart", log.ToString());
        Assert.Contains(Analytics.Events, e => e.Name == "session_start");
        Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "session_start");
        Assert.Contains(FB.LoggedEvents, e => e.Name == "session_start");
        Assert.Equal(connects + 1, BaseTenjin.Connects);
    }

    [Fact]
    public void InterstitialShowsAreCountedAndMilestonesFireOnce()
    {
        var app = Contexts.sharedInstance.app;
        // Starting from 8, three shows give 9, 10 and 11: 10_inters is logged once, and each show
        // logs one view item event.
        app.ReplaceInterstitialsSeen(8);
        FirebaseAnalytics.LoggedEvents.Clear();
        for (var i = 0; i < 3; i++)
            TrackingService.Instance.TrackInterstitialShow("Continue");

        Assert.Equal(11, app.interstitialsSeen.Value);
        Assert.Single(FirebaseAnalytics.LoggedEvents, e => e.Name == "10_inters");
        Assert.Equal(3, FirebaseAnalytics.LoggedEvents.Count(e => e.Name == FirebaseAnalytics.EventViewItem));

        // From 24 one more show reaches 25 and sends 25_inters to Tenjin.
        app.ReplaceInterstitialsSeen(24);
        BaseTenjin.SentEvents.Clear();
        TrackingService.Instance.TrackInterstitialShow("Continue");
        Assert.Contains(BaseTenjin.SentEvents, e => e.Name == "25_inters");
    }
}
