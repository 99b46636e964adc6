/// <summary>
/// An analytics backend; TrackingService sends every event to each one.
/// </summary>
public interface ITracker
{
    void TrackCompleteAllLevels(int level);
    void TrackLevelComplete(int level);
    void TrackRetry(int level);
    void TrackSkip(int level);
    void TrackXpromo(XpromoEntry entry);
    void TrackInterstitials10();
    void TrackInterstitial25();
    void TrackInterstitials100();
    /// <summary>
    /// Besides the trigger, reports a total passed by the caller. The fixed-count methods above
    /// take no arguments, so the count they report is implied by which one is called.
    /// </summary>
    void TrackInterstitialShow(string trigger, int total);
    void TrackInterstitialClick(string trigger);
    void TrackInterstitialFail(string trigger);
    void TrackRewardedVideoShow(string trigger);
    void TrackRewardedVideoComplete(string trigger);
    void TrackRewardedVideoClick(string trigger);
    void TrackRewardedVideoFail(string trigger);
    /// <summary>
    /// Sets consent state rather than reporting an event.
    /// </summary>
    void SetGdprConsent(bool consent);
    void TrackSessionStart();
    /// <summary>
    /// Receives the duration only as an integer, so its unit is set by the caller.
    /// </summary>
    void TrackSessionEnd(int duration);
}
