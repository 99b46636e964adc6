/*
 * Plays level 2 (labelled "Level 3") to its two endings, a stuck board and a covered board, and
 * plays the last level to the all-levels popup. Each test checks flags on the game context, popups
 * found by name, logged analytics events and what Continue does. Every test first saves progress
 * with Unlock and then enters through PlayLevel, so the swipe coordinates refer to that level's
 * starting shapes.
 */
using Firebase.Analytics;
using System.Linq;
using UnityEngine;
using Xunit;

public class CompletionTests : GameTest
{
    [Fact]
    public void ShapesThatCannotFoldAreCompleteAndNoMoreMovesShows()
    {
        Unlock(2);
        PlayLevel(2);

        Swipe(3, 2, FoldDirection.Down);
        // One fold does not yet fail the level; failure only shows once the later folds leave
        // nothing to do.
        Assert.False(Game.isLevelFailed);
        Swipe(1, 3, FoldDirection.Down);
        Swipe(1, 3, FoldDirection.Down);

        // Every shape is complete, yet the level is failed and not complete, and the NoMoreMoves
        // view opens; three more seconds close it again.
        Assert.All(Game.GetEntities(GameMatcher.Shape), shape => Assert.True(shape.isShapeComplete));
        Assert.True(Game.isLevelFailed);
        Assert.False(Game.isLevelComplete);
        Assert.True(IsOpen("NoMoreMoves"));
        Run(3);
        Assert.False(IsOpen("NoMoreMoves"));
    }

    [Fact]
    public void CoveringTheBoardCompletesTheLevelAndContinueShowsAnAdThenTheNextLevel()
    {
        Unlock(2);
        PlayLevel(2);
        // The palette of levels from 150 on differs from the classic one these levels use.
        var view = Contexts.sharedInstance.config.view;
        // ShapeColors is swapped for an array of default colours of the same length, so the colour
        // check below can only match ClassicShapeColors, not this palette.
        view.ShapeColors = new Color[view.ShapeColors.Length];
        Swipe(1, 3, FoldDirection.Down);
        Swipe(1, 3, FoldDirection.Down);
        Swipe(3, 2, FoldDirection.UpperRight);
        Swipe(3, 2, FoldDirection.Down);

        Assert.True(Game.isLevelComplete);
        Assert.False(Game.isLevelFailed);
        Assert.True(IsOpen("LevelCompletePopup"));
        Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "level_complete");
        // A playing particle system shows the completion effect started.
        Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), ps => ps.isPlaying);
        // The ripple dips the tiles diagonal by diagonal.
        Assert.Contains(Object.FindObjectsOfType<ShapeTileView>(), tile => tile.transform.position.z < 0.45f);
        // The completion flash ends on the shape's own colour.
        Run(0.5f);
        var block = new MaterialPropertyBlock();
        // Reads the property block of the first tile of the shape at (1, 3) to get the _Color it
        // is rendered with.
        ShapeAt(1, 3).view.Value.gameObject.GetComponent<ShapeView>().Tiles.Values.First().Renderer.GetPropertyBlock(block);
        Assert.True(view.ClassicShapeColors[ShapeAt(1, 3).shapeColor.Value] == block.GetColor("_Color"));

        // With only a 0.5 s wait the interstitial is still showing and the level is still 2; one
        // more second moves on to level 3 and counts one interstitial seen.
        Tap("Continue", 0.5f);
        Assert.True(AdNetwork.IsShowing);
        Assert.Equal(2, Game.currentLevel.Value);
        Run(1);
        Assert.Equal(3, Game.currentLevel.Value);
        Assert.Equal(1, Contexts.sharedInstance.app.interstitialsSeen.Value);
        Assert.False(IsOpen("LevelCompletePopup"));
    }

    [Fact]
    public void AfterTheLastLevelTheAllLevelsPopupLeadsBackToLevelOne()
    {
        // Level 5 is the last level: completing it opens AllLevelsCompletePopup in place of
        // LevelCompletePopup, and Continue returns to index 0, labelled "Level 1".
        Unlock(5);
        PlayLevel(5);
        foreach (var direction in new[] { FoldDirection.UpperRight, FoldDirection.Up, FoldDirection.Up })
            Swipe(5, 1, direction);
        foreach (var direction in new[] { FoldDirection.LowerLeft, FoldDirection.Down, FoldDirection.Up })
            Swipe(2, 1, direction);
        Swipe(3, 0, FoldDirection.Up);
        Swipe(3, 0, FoldDirection.Up);

        Assert.True(IsOpen("AllLevelsCompletePopup"));
        Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "Completed_all_levels");
        Assert.False(IsOpen("LevelCompletePopup"));
        Tap("Continue");
        Assert.Equal(0, Game.currentLevel.Value);
        Assert.Contains("Level 1", Texts());
    }
}
