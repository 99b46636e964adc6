/*
 * Implements ITracker by writing each tracked event as one debug line to a logger and doing
 * nothing else. Every method shares the single _logger, created once per instance from the class's
 * full type name. No state is kept between calls, so the methods can be called in any order.
 */
using DesperateDevs.Logging;

public class DebugTracker : ITracker
{
    public void TrackCompleteAllLevels(int level)
    {
        _logger.Debug($"TrackCompleteAllLevels : {level}");
    }

    public void TrackLevelComplete(int level)
    {
        _logger.Debug($"TrackLevelComplete : {level}");
    }

    public void TrackRetry(int level)
    {
        _logger.Debug($"TrackRetry : {level}");
    }

    public void TrackSkip(int level)
    {
        _logger.Debug($"TrackSkip : {level}");
    }

    /// <summary>
    /// Reads entry.Name, so a null entry throws NullReferenceException before anything is logged.
    /// </summary>
    public void TrackXpromo(XpromoEntry entry)
    {
        _logger.Debug("TrackXpromo " + entry.Name);
    }

    public void TrackInterstitials10()
    {
        _logger.Debug("TrackInterstitials10");
    }

    public void TrackInterstitial25()
    {
        _logger.Debug("TrackInterstitial25");
    }

    public void TrackInterstitials100()
    {
        _logger.Debug("TrackInterstitials100");
    }

    /// <summary>
    /// Only total reaches the log. The trigger is accepted to match the interface but is not
    /// written, and the same holds for the other trigger-taking methods below.
    /// </summary>
    public void TrackInterstitialShow(string trigger, int total)
    {
        _logger.Debug($"TrackInterstitialShow - total: {total}");
    }

    public void TrackInterstitialClick(string trigger)
    {
        _logger.Debug("TrackInterstitialClick");
    }

    public void TrackInterstitialFail(string trigger)
    {
        _logger.Debug("TrackInterstitialFail");
    }

    public void TrackRewardedVideoShow(string trigger)
    {
        _logger.Debug("TrackRewardedVideoShow");
    }

    public void TrackRewardedVideoComplete(string trigger)
    {
        _logger.Debug("TrackRewardedVideoComplete");
    }

    public void TrackRewardedVideoClick(string trigger)
    {
        _logger.Debug("TrackRewardedVideoClick");
    }

    public void TrackRewardedVideoFail(string trigger)
    {
        _logger.Debug("TrackRewardedVideoFail");
    }

    public void SetGdprConsent(bool consent)
    {
        // bool.ToString gives "True" or "False", so the line reads, for example, "SetGdprConsent -
        // consent: True".
        _logger.Debug("SetGdprConsent - consent: " + consent.ToString());
    }

    public void TrackSessionStart()
    {
        _logger.Debug("TrackSessionStart");
    }

    public void TrackSessionEnd(int duration)
    {
        _logger.Debug($"TrackSessionEnd - duration: {duration}");
    }

    /// <summary>
    /// The logger is named after the class's full type name, so every line above shares that logger
    /// name.
    /// </summary>
    private readonly Logger _logger = fabl.GetLogger(typeof(DebugTracker).FullName);
}
