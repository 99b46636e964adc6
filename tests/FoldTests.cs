/*
 * Plays level 2 through swipes and taps to check what a fold does to a shape, its sounds and
 * haptics, and which shape is selected. A second class checks the direction helpers on vectors and
 * FoldDirection values without running the game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FoldTests : GameTest
{
    [Fact]
    public void SwipeFoldsOrFoldsTheAlternativeOrPlaysTheFailedFold()
    {
        Unlock(2);
        PlayLevel(2);

        // Haptics sent while the level started are cleared, so only those of this fold are
        // compared.
        Haptics.Sent.Clear();
        Swipe(1, 3, FoldDirection.Down);
        // The two-tile shape at (1, 3) becomes four tiles after folding Down.
        Assert.Equal(4, ShapeAt(1, 3).shape.Tiles.Count);
        Assert.Equal(FoldDirection.Down, ShapeAt(1, 3).folded.Direction);
        var audio = Contexts.sharedInstance.config.audio;
        Assert.Equal(new[] { audio.Sweep, audio.Impact }, AudioSource.Played.Select(p => p.Clip));
        Assert.Equal(new[] { ImpactFeedback.Light, ImpactFeedback.Medium }, Haptics.Sent);

        // LowerRight cannot fold this shape; its neighbour UpperRight can.
        Swipe(3, 2, FoldDirection.LowerRight);
        Assert.Equal(FoldDirection.UpperRight, ShapeAt(3, 2).folded.Direction);

        // Up is allowed at the top row but leaves the board: the failed fold is played.
        Swipe(1, 3, FoldDirection.Up);
        Assert.Equal(4, ShapeAt(1, 3).shape.Tiles.Count);
        Assert.Equal(FoldDirection.Up, ((FoldFailComponent) ShapeAt(1, 3).GetComponent(GameComponentsLookup.FoldFail)).Direction);
        // Only the two folds that happened are recorded as level steps; the failed fold adds none.
        Assert.Equal(2, Game.levelSteps.Value.Count);
    }

    [Fact]
    public void TapSelectsOneShapeAtATime()
    {
        Unlock(2);
        PlayLevel(2);

        TapShape(1, 3);
        Assert.True(ShapeAt(1, 3).isSelectedShape);
        TapShape(3, 2);
        Assert.True(ShapeAt(3, 2).isSelectedShape);
        Assert.False(ShapeAt(1, 3).isSelectedShape);
    }
}

public class SwipeDirectionTests
{
    [Fact]
    public void SwipeDirectionRules()
    {
        // Worked cases: (0.3, 1) reads as Up, (1, 1) as UpperRight, (-1, 0) as UpperLeft, and the
        // zero vector gives Down.
        Assert.Equal(FoldDirection.Up, new UnityEngine.Vector2(0.3f, 1).ToDirection());
        Assert.Equal(FoldDirection.UpperRight, new UnityEngine.Vector2(1, 1).ToDirection());
        Assert.Equal(FoldDirection.UpperLeft, new UnityEngine.Vector2(-1, 0).ToDirection());
        Assert.Equal(FoldDirection.Down, UnityEngine.Vector2.zero.ToDirection());
        Assert.Equal(FoldDirection.LowerLeft, FoldDirection.UpperRight.Opposite());
        // Down is allowed at cell (1, 1) but not at (1, 0).
        Assert.True(FoldDirection.Down.IsAllowed(new UnityEngine.Vector2Int(1, 1)));
        Assert.False(FoldDirection.Down.IsAllowed(new UnityEngine.Vector2Int(1, 0)));
        // The alternative depends on the swipe vector: Up leaning slightly left gives UpperLeft,
        // and UpperRight with a flat swipe gives LowerRight.
        Assert.Equal(FoldDirection.UpperLeft, FoldDirection.Up.GetAlternativeFoldDirection(new UnityEngine.Vector2(-0.1f, 1)));
        Assert.Equal(FoldDirection.LowerRight, FoldDirection.UpperRight.GetAlternativeFoldDirection(new UnityEngine.Vector2(0.9f, 0.4f)));
    }
}
