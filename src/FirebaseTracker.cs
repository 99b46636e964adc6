/*
 * Sends the same gameplay, ad and session events to Firebase Analytics by calling
 * FirebaseAnalytics.LogEvent directly, with no consent gate or initialization step of its own.
 * Level and duration events use the single name, parameter and value overload. Ad events pass
 * several Parameter objects under the standard view-item event. Consent only switches Firebase's
 * own collection flag, so whether events are kept is left to the SDK.
 */
using DesperateDevs.Logging;
using Firebase.Analytics;

public class FirebaseTracker : ITracker {
    private readonly Logger _logger = fabl.GetLogger(typeof(FirebaseTracker).FullName);

    public void TrackCompleteAllLevels(int level) {
        // Level stays an int here, so Firebase receives it as a numeric parameter rather than a
        // string.
        FirebaseAnalytics.LogEvent("Completed_all_levels", "level", level);
    }

    public void TrackLevelComplete(int level) {
        FirebaseAnalytics.LogEvent("level_complete", "level", level);
    }

    public void TrackRetry(int level) {
        FirebaseAnalytics.LogEvent("retry_level", "level", level);
    }

    public void TrackSkip(int level) {
        FirebaseAnalytics.LogEvent("skip_level", "level", level);
    }

    public void TrackXpromo(XpromoEntry entry) {
        // Cross-promo taps use Firebase's standard add-to-wishlist event, with the entry name as
        // the content type.
        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventAddToWishlist,
            FirebaseAnalytics.ParameterContentType,
            entry.Name);
    }

    public void TrackInterstitials10() {
        // Milestones are bare event names with no parameters; for example, the tenth interstitial
        // logs just 10_inters.
        FirebaseAnalytics.LogEvent("10_inters");
    }

    public void TrackInterstitial25() {
        FirebaseAnalytics.LogEvent("25_inters");
    }

    public void TrackInterstitials100() {
        FirebaseAnalytics.LogEvent("100_inters");
    }

    public void TrackInterstitialShow(string trigger, int total) {
        // Shows and clicks share the view-item event and are told apart by content type (inters or
        // interclick) and by value (0.01 or 0.1), with the trigger as content.
        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventViewItem,
            new Parameter(FirebaseAnalytics.ParameterContent, trigger),
            new Parameter(FirebaseAnalytics.ParameterContentType, "inters"),
            new Parameter(FirebaseAnalytics.ParameterCurrency, "USD"),
            new Parameter(FirebaseAnalytics.ParameterValue, 0.01f)
            );
    }

    public void TrackInterstitialClick(string trigger) {
        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventViewItem,
            new Parameter(FirebaseAnalytics.ParameterContent, trigger),
            new Parameter(FirebaseAnalytics.ParameterContentType, "interclick"),
            new Parameter(FirebaseAnalytics.ParameterCurrency, "USD"),
            new Parameter(FirebaseAnalytics.ParameterValue, 0.1f)
            );
    }

    public void TrackInterstitialFail(string trigger) {
        FirebaseAnalytics.LogEvent("interstitial_fail", FirebaseAnalytics.ParameterContent, trigger);
    }

    public void TrackRewardedVideoShow(string trigger) {
        FirebaseAnalytics.LogEvent(
           FirebaseAnalytics.EventViewItem,
            new Parameter(FirebaseAnalytics.ParameterContent, trigger),
            new Parameter(FirebaseAnalytics.ParameterContentType, "rewarded_video"),
            new Parameter(FirebaseAnalytics.ParameterCurrency, "USD"),
            new Parameter(FirebaseAnalytics.ParameterValue, 0.02f)
            );
    }

    public void TrackRewardedVideoComplete(string trigger) {
    }

    public void TrackRewardedVideoClick(string trigger) {
        // Rewarded clicks reuse the view-item shape, with content type rewarded_video_click and
        // value 0.1.
        FirebaseAnalytics.LogEvent(
           FirebaseAnalytics.EventViewItem,
            new Parameter(FirebaseAnalytics.ParameterContent, trigger),
            new Parameter(FirebaseAnalytics.ParameterContentType, "rewarded_video_click"),
            new Parameter(FirebaseAnalytics.ParameterCurrency, "USD"),
            new Parameter(FirebaseAnalytics.ParameterValue, 0.1f)
            );
    }

    public void TrackRewardedVideoFail(string trigger) {
        FirebaseAnalytics.LogEvent("rewarded_video_fail", FirebaseAnalytics.ParameterContentType, trigger);
    }

    public void SetGdprConsent(bool consent) {
        // Turns Firebase collection on or off rather than filtering calls here, so the methods
        // above keep calling LogEvent whatever the consent.
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(consent);
    }

    public void TrackSessionStart() {
        FirebaseAnalytics.LogEvent("session_start");
    }

    public void TrackSessionEnd(int duration) {
        FirebaseAnalytics.LogEvent("session_end", "duration", duration);
    }
}
