/*
 * Drives the menus through taps: pausing a level, opening settings, rating, declined and approved
 * no-ads purchases, and resuming. It checks flags on the game and app contexts and which objects
 * are found by name.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PauseOpensTheMenuAndPlayResumesSettingsOpenAndTheStoreIsAsked()
    {
        Unlock(2);
        PlayLevel(2);
        Tap("OpenSettings");
        Assert.True(IsOpen("SettingsScreen"));

        Tap("Pause");
        Assert.True(Game.isPause);
        Assert.True(IsOpen("MainMenu"));
        // The first menu, closed when the level started, no longer listens.
        Assert.Single(Contexts.sharedInstance.app.GetEntities(), e => e.HasComponent(AppComponentsLookup.AnyAdsDisabledListener));

        // The request count is read before the tap, so only the request added by RateUs is
        // counted.
        var ratings = AppRating.Requests;
        Tap("RateUs");
        Assert.Equal(ratings + 1, AppRating.Requests);

        // The constructor set purchases to be declined, so the request is made but ads stay on and
        // the button stays.
        Tap("NoAds");
        Assert.Equal(NoAdsIapProduct.ProductId, Billing.Requests[^1]);
        Assert.False(Contexts.sharedInstance.app.areAdsDisabled);
        Assert.NotNull(GameObject.Find("NoAds"));

        Tap("Play");
        Assert.False(Game.isPause);
        Assert.False(IsOpen("MainMenu"));
        Assert.Equal(2, Game.currentLevel.Value);
    }

    [Fact]
    public void ABoughtNoAdsHidesTheButtonAndSkipsInterstitials()
    {
        // Approving purchases before the tap lets NoAds succeed, and the later Continue then shows
        // no ad.
        Billing.ApprovePurchasesForTest();
        Tap("NoAds");
        Assert.True(Contexts.sharedInstance.app.areAdsDisabled);
        Assert.Null(GameObject.Find("NoAds"));

        PlayLevel(0);
        Swipe(1, 0, FoldDirection.Up);
        Tap("Continue", 0.1f);
        Assert.False(AdNetwork.IsShowing);
        Assert.Equal(1, Game.currentLevel.Value);
    }
}
