/// <summary>
/// Fans each analytics call out to every ITracker passed to the constructor, in array order; with
/// none supplied, each call does nothing. Every method except TrackInterstitialShow forwards its
/// arguments unchanged, sometimes under a different name, such as TrackSkipLevel to TrackSkip.
/// TrackInterstitialShow reads the interstitialsSeen count from the app context, adds one and
/// writes it back. When the new total is exactly 10, 25 or 100, it sends the matching milestone to
/// all trackers before the normal show event, which also carries the total. For example, with 24
/// already seen, the call stores 25, fires TrackInterstitial25 everywhere, then
/// TrackInterstitialShow(trigger, 25). The app context must already hold interstitialsSeen. An
/// exception from one tracker ends the loop, so later trackers miss that event.
/// </summary>
public class TrackingService {
    public static TrackingService Instance;

    private readonly Contexts _contexts;
    private readonly ITracker[] _tracker;

    public void TrackAllLevelsCompleted(int level) {
        foreach (var tracker in _tracker) {
            tracker.TrackCompleteAllLevels(level);
        }
    }

    public void TrackLevelComplete(int level) {
        foreach (var tracker in _tracker) {
            tracker.TrackLevelComplete(level);
        }
    }

    public void TrackSkipLevel(int level) {
        foreach (var tracker in _tracker) {
            tracker.TrackSkip(level);
        }
    }

    public void TrackRetryLevel(int level) {
        foreach (var tracker in _tracker) {
            tracker.TrackRetry(level);
        }
    }

    public void TrackXpromo(XpromoEntry entry) {
        foreach (var tracker in _tracker) {
            tracker.TrackXpromo(entry);
        }
    }

    public void TrackInterstitialShow(string trigger) {
        var total = _contexts.app.interstitialsSeen.Value + 1;
        _contexts.app.ReplaceInterstitialsSeen(total);
        if (total == 10) {
            foreach (var tracker in _tracker) {
                tracker.TrackInterstitials10();
            }
        }
        if (total == 25) {
            foreach (var tracker in _tracker) {
                tracker.TrackInterstitial25();
            }
        }
        if (total == 100) {
            foreach (var tracker in _tracker) {
                tracker.TrackInterstitials100();
            }
        }
        foreach (var tracker in _tracker) {
            tracker.TrackInterstitialShow(trigger, total);
        }
    }

    public void TrackInterstitialClick(string trigger) {
        foreach (var tracker in _tracker) {
            tracker.TrackInterstitialClick(trigger);
        }
    }

    public void TrackInterstitialFail(string trigger) {
        foreach (var tracker in _tracker) {
            tracker.TrackInterstitialFail(trigger);
        }
    }

    public void TrackRewardedVideoShow(string trigger) {
        foreach (var tracker in _tracker) {
            tracker.TrackRewardedVideoShow(trigger);
        }
    }

    public void TrackRewardedVideoComplete(string trigger) {
        foreach (var tracker in _tracker) {
            tracker.TrackRewardedVideoComplete(trigger);
        }
    }

    public void TrackRewardedVideoClick(string trigger) {
        foreach (var tracker in _tracker) {
            tracker.TrackRewardedVideoClick(trigger);
        }
    }

    public void TrackRewardedVideoFail(string trigger) {
        foreach (var tracker in _tracker) {
            tracker.TrackRewardedVideoFail(trigger);
        }
    }

    public void TrackSessionStart() {
        foreach (var tracker in _tracker) {
            tracker.TrackSessionStart();
        }
    }

    public void TrackSessionEnd(int duration) {
        foreach (var tracker in _tracker) {
            tracker.TrackSessionEnd(duration);
        }
    }

    public TrackingService(Contexts contexts, params ITracker[] tracker) {
        _contexts = contexts;
        _tracker = tracker;
    }

    public void SetGdprConsent(bool consent) {
        foreach (var tracker in _tracker) {
            tracker.SetGdprConsent(consent);
        }
    }
}
