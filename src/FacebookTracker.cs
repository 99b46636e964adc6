/*
 * Sends gameplay, ad and session analytics to the Facebook SDK as app events, and gates every send
 * on consent. Each public method wraps its FB.LogAppEvent call in a lambda and passes it to Track.
 * Track drops the lambda while _consent is false; otherwise it runs it at once or, if the SDK is
 * not yet initialized, from the FB.Init completion callback. SetGdprConsent is the only writer of
 * _consent, so nothing is logged until it has been called with true.
 */
using DesperateDevs.Logging;
using Facebook.Unity;
using System;

public class FacebookTracker : ITracker {
    private readonly Logger _logger = fabl.GetLogger(typeof(FacebookTracker).FullName);

    /// <summary>
    /// Starts false, so events tracked before SetGdprConsent(true) are discarded rather than
    /// queued.
    /// </summary>
    private bool _consent = false;

    public void TrackCompleteAllLevels(int level) {
        // Level is sent as a string via ToString, so level 7 arrives as "7"; the null second
        // argument means there is no value to sum.
        Track(() => FB.LogAppEvent(
            "Completed_all_levels",
            null,
            new System.Collections.Generic.Dictionary<string, object> {
                { "level", level.ToString() }
        }));
    }

    public void TrackLevelComplete(int level) {
        Track(() => FB.LogAppEvent(
            "level_complete",
            null,
            new System.Collections.Generic.Dictionary<string, object> {
                { "level", level.ToString() }
        }));
    }

    public void TrackRetry(int level) {
        Track(() => FB.LogAppEvent(
            "retry_level",
            null,
            new System.Collections.Generic.Dictionary<string, object> {
                { "level", level.ToString() }
        }));
    }

    public void TrackSkip(int level) {
        Track(() => FB.LogAppEvent(
            "skip_level",
            null,
            new System.Collections.Generic.Dictionary<string, object> {
                { "level", level.ToString() }
        }));
    }

    public void TrackXpromo(XpromoEntry entry) {
        // Reports a cross-promo tap under the SDK's standard wishlist event name, with the fixed
        // content id "xpromo" and the entry's name as the content type.
        Track(() => FB.LogAppEvent(
            "fb_mobile_add_to_wishlist",
            null,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_content_id", "xpromo" },
                { "fb_content_type", entry.Name }
            }));
    }

    /// <summary>
    /// The three interstitial milestones reuse standard event names (level achieved, achievement
    /// unlocked, complete registration) and carry the milestone as a parameter string.
    /// </summary>
    public void TrackInterstitials10() {
        Track(() => FB.LogAppEvent(
               "fb_mobile_level_achieved",
               null,
               new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_level", "10_inters" }
               }));
    }

    public void TrackInterstitial25() {
        Track(() => FB.LogAppEvent(
               "fb_mobile_achievement_unlocked",
               null,
               new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_description", "25_inters" }
               }));
    }

    public void TrackInterstitials100() {
        Track(() => FB.LogAppEvent(
               "fb_mobile_complete_registration",
               null,
               new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_description", "100_inters" }
               }));
    }

    public void TrackInterstitialShow(string trigger, int total) {
        // Each shown interstitial logs two events, both with 0.01 as the value to sum: a content
        // view tagged with the trigger and currency USD, and an AdImpression with ad type inters.
        Track(() => FB.LogAppEvent(
            "fb_mobile_content_view",
            0.01f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_content_type", trigger },
                { "fb_content_id", "inters" },
                { "fb_currency", "USD" },
            }));
        Track(() => FB.LogAppEvent(
            "AdImpression",
            0.01f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "ad_type", "inters" }
            }));
    }

    public void TrackInterstitialClick(string trigger) {
        // Clicks use the same two-event pattern as shows, but with 0.1 as the value to sum and
        // content id interclick.
        Track(() => FB.LogAppEvent(
            "fb_mobile_content_view",
            0.1f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_content_type", trigger },
                { "fb_content_id", "interclick" },
                { "fb_currency", "USD" },
            }));
        Track(() => FB.LogAppEvent(
            "AdClick",
            0.1f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "ad_type", "inters" }
            }));
    }

    public void TrackInterstitialFail(string trigger) {
        Track(() => FB.LogAppEvent(
            "interstitial_fail"));
    }

    public void TrackRewardedVideoShow(string trigger) {
        // Rewarded shows follow the interstitial pattern, with 0.02 as the value to sum and
        // rewarded_video as both content id and ad type.
        Track(() => FB.LogAppEvent(
            "fb_mobile_content_view",
            0.02f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_content_type", trigger },
                { "fb_content_id", "rewarded_video" },
                { "fb_currency", "USD" },
            }));
        Track(() => FB.LogAppEvent(
            "AdImpression",
            0.02f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "ad_type", "rewarded_video" }
            }));
    }

    public void TrackRewardedVideoComplete(string trigger) {
    }

    public void TrackRewardedVideoClick(string trigger) {
        Track(() => FB.LogAppEvent(
            "AdClick",
            0.1f,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "ad_type", "rewarded_video" },
                { "fb_content_type", trigger }
            }));
    }

    public void TrackRewardedVideoFail(string trigger) {
        Track(() => FB.LogAppEvent(
            "rewarded_video_fail",
            null,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "fb_content_type", trigger }
            }));
    }

    /// <summary>
    /// Calls Track with no action so that, once consent is granted, the SDK is initialized even
    /// before any event is tracked; the null-conditional invokes make the empty action a no-op.
    /// </summary>
    public void SetGdprConsent(bool consent) {
        _consent = consent;
        Track(null);
    }

    private void Track(Action trackAction) {
        if (!_consent) {
            return;
        }
        if (!FB.IsInitialized) {
            // The action is captured in the init callback, so it fires once the SDK finishes
            // initializing instead of being lost.
            FB.Init(() => trackAction?.Invoke());
        } else {
            trackAction?.Invoke();
        }
    }

    public void TrackSessionStart() {
        Track(() => FB.LogAppEvent(
            "session_start"));
    }

    public void TrackSessionEnd(int duration) {
        // Duration is passed as a boxed int, unlike the level events, which convert to string.
        Track(() => FB.LogAppEvent(
            "session_end",
            null,
            new System.Collections.Generic.Dictionary<string, object>() {
                { "duration", duration }
            }));
    }
}
