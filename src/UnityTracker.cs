/*
 * Sends a subset of events to Unity Analytics as custom events; the level, milestone, click and
 * reward-complete calls do nothing. Consent switches Unity's analytics, device stats and
 * performance reporting flags together and sets the user-tracking limit to the opposite value.
 */
using DesperateDevs.Logging;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UnityTracker : ITracker {
    public void TrackCompleteAllLevels(int level) {

    }

    public void TrackLevelComplete(int level) {

    }

    public void TrackRetry(int level) {

    }

    public void TrackSkip(int level) {

    }

    public void TrackXpromo(XpromoEntry entry) {
        // Only the entry name is sent, as the single xpromo parameter.
        Analytics.CustomEvent("xpromo", new Dictionary<string, object> { { "xpromo", entry.Name } });
    }

    public void TrackInterstitials10() {

    }

    public void TrackInterstitial25() {

    }

    public void TrackInterstitials100() {

    }

    public void TrackInterstitialShow(string trigger, int total) {
        Analytics.CustomEvent("interstitial_show");
    }

    public void TrackInterstitialClick(string trigger) {
    }

    public void TrackInterstitialFail(string trigger) {
        Analytics.CustomEvent("interstitial_fail");
    }

    public void TrackRewardedVideoShow(string trigger) {
        Analytics.CustomEvent("rewarded_video_show");
    }

    public void TrackRewardedVideoComplete(string trigger) {
    }

    public void TrackRewardedVideoClick(string trigger) {
    }

    public void TrackRewardedVideoFail(string trigger) {
        Analytics.CustomEvent("rewarded_video_fail");
    }

    public void SetGdprConsent(bool consent) {
        // Granting consent turns collection on and lifts the tracking limit; refusing does the
        // reverse, so all four settings move together.
        Analytics.enabled = consent;
        Analytics.deviceStatsEnabled = consent;
        Analytics.limitUserTracking = !consent;
        UnityEngine.Analytics.PerformanceReporting.enabled = consent;
    }

    public void TrackSessionStart() {
        Analytics.CustomEvent("session_start");
    }

    public void TrackSessionEnd(int duration) {
        // Duration goes through as a boxed int under the duration key.
        Analytics.CustomEvent("session_end", new Dictionary<string, object> { { "duration", duration } });
    }
}
