/*
 * Taps Hint and Skip on level 2 to check what a watched rewarded video grants and which analytics
 * it logs. It also checks the popup shown when no ad is available.
 */
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

public class RewardedVideoTests : GameTest
{
    [Fact]
    public void HintVideoRestartsTheLevelWithTheHintTilesShown()
    {
        Unlock(2);
        PlayLevel(2);
        Tap("Hint");
        Run(1);

        // The hint is saved per level and shows 12 hint tiles after the level restarts; the Launch
        // below checks it is kept.
        Assert.True(SavegameService.Instance.IsHintEnable(2));
        Assert.Equal(12, Object.FindObjectsOfType<HintTileView>().Length);
        Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "retry_level");
        Assert.Equal(2, Game.currentLevel.Value);
        // A restart keeps the palette unshifted.
        Assert.Equal(2, ShapeAt(1, 3).shapeColor.Value);

        Launch();
        Assert.True(SavegameService.Instance.IsHintEnable(2));
    }

    [Fact]
    public void SkipVideoStartsTheNextLevelAndIsTracked()
    {
        Unlock(2);
        PlayLevel(2);
        Tap("Skip");

        // A watched skip video moves straight to level 3.
        Assert.Equal(3, Game.currentLevel.Value);
        Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "skip_level");
    }

    [Fact]
    public void WithNoAdTheNoAdsPopupShowsAndTheLevelStays()
    {
        Unlock(2);
        PlayLevel(2);
        // HasAd is cleared only after the level has started, so only the Skip tap meets the
        // missing ad.
        AdNetwork.HasAd = false;
        Tap("Skip");

        Assert.True(IsOpen("NoAdsAvailablePopUp"));
        Assert.Equal(2, Game.currentLevel.Value);
        Tap("Continue");
        Assert.False(IsOpen("NoAdsAvailablePopUp"));

        // The skip button stays disabled until the level changes, so a second tap does nothing.
        Tap("Skip");
        Assert.False(IsOpen("NoAdsAvailablePopUp"));
    }
}
