/// <summary>
/// Forwards a handful of events to the Tenjin SDK through the instance obtained with the API key at
/// construction. Session start calls Connect, and consent maps to OptIn or OptOut. Events are sent
/// only for the 25th and 100th interstitial milestones, interstitial clicks (with the trigger as
/// the event value) and rewarded clicks; the remaining ITracker methods return without any SDK
/// call.
/// </summary>
public class TenjinTracker : ITracker {
    private readonly BaseTenjin _tracker;

    public void TrackCompleteAllLevels(int level) {

    }

    public void TrackLevelComplete(int level) {

    }

    public void TrackRetry(int level) {

    }

    public void TrackSkip(int level) {

    }

    public void TrackXpromo(XpromoEntry entry) {

    }

    public void TrackInterstitials10() {

    }

    public void TrackInterstitial25() {
        _tracker.SendEvent("25_inters");
    }

    public void TrackInterstitials100() {
        _tracker.SendEvent("100_inters");
    }

    public void TrackInterstitialShow(string trigger, int total) {

    }

    public void TrackInterstitialClick(string trigger) {
        _tracker.SendEvent("interclick", trigger);
    }

    public void TrackInterstitialFail(string trigger) {

    }

    public void TrackRewardedVideoShow(string trigger) {

    }

    public void TrackRewardedVideoComplete(string trigger) {

    }

    public void TrackRewardedVideoClick(string trigger) {
        _tracker.SendEvent("rewardedclick");
    }

    public void TrackRewardedVideoFail(string trigger) {

    }

    public void SetGdprConsent(bool consent) {
        if (consent) {
            _tracker.OptIn();
        } else {
            _tracker.OptOut();
        }
    }

    public void TrackSessionStart() {
        _tracker.Connect();
    }

    public void TrackSessionEnd(int duration) {

    }

    public TenjinTracker(string tenjinApiKey) {
        _tracker = Tenjin.getInstance(tenjinApiKey);
    }
}
