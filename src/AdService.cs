using System;

/// <summary>
/// Shows interstitials and rewarded videos through the ad network, behind the async loading view
/// and the ad transition, and reports each step to TrackingService.
/// </summary>
public class AdService
{
    public static AdService Instance { get; } = new AdService();

    /// <summary>
    /// Once ads are disabled (No-Ads bought), onClosed runs at once and no ad shows.
    /// </summary>
    public void ShowInterstitial(string trigger, Action onClosed)
    {
        var tracking = TrackingService.Instance;
        if (Contexts.sharedInstance.app.areAdsDisabled)
        {
            onClosed();
            return;
        }

        if (!AdNetwork.HasAd)
        {
            tracking.TrackInterstitialFail(trigger);
            onClosed();
            return;
        }

        Show(false, () => tracking.TrackInterstitialShow(trigger), () => tracking.TrackInterstitialClick(trigger),
            watched =>
            {
                if (!watched)
                {
                    tracking.TrackInterstitialFail(trigger);
                }

                onClosed();
            });
    }

    /// <summary>
    /// onResult gets whether the video was watched; with no ad the "NoAdsAvailablePopUp" opens and
    /// onNoAd runs instead.
    /// </summary>
    public void ShowRewardedVideo(string trigger, Action<bool> onResult, Action onNoAd)
    {
        var tracking = TrackingService.Instance;
        if (!AdNetwork.HasAd)
        {
            tracking.TrackRewardedVideoFail(trigger);
            Contexts.sharedInstance.game.CreateGameCanvasView("NoAdsAvailablePopUp");
            onNoAd();
            return;
        }

        Show(true, () => tracking.TrackRewardedVideoShow(trigger), () => tracking.TrackRewardedVideoClick(trigger),
            watched =>
            {
                if (watched)
                {
                    tracking.TrackRewardedVideoComplete(trigger);
                }
                else
                {
                    tracking.TrackRewardedVideoFail(trigger);
                }

                onResult(watched);
            });
    }

    /// <summary>
    /// The loading view covers the game while the ad shows; destroying the AsyncLoading entity
    /// afterwards closes it.
    /// </summary>
    private void Show(bool rewarded, Action onShow, Action onClicked, Action<bool> onFinished)
    {
        var contexts = Contexts.sharedInstance;
        var loading = contexts.app.CreateEntity();
        loading.isAsyncLoading = true;
        contexts.game.CreateGameCanvasView("AsyncLoading");
        contexts.app.isAdTransition = true;
        onShow();
        AdNetwork.Show(rewarded, onClicked, watched =>
        {
            contexts.app.isAdTransition = false;
            loading.Destroy();
            onFinished(watched);
        });
    }
}
