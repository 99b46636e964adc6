/*
 * Checks undo on level 2: each undo unfolds the last fold and uses one of three undos, and the
 * count is saved across restarts. At zero a video refills the count, an undo with no steps changes
 * nothing, and the count never drops below zero.
 */
using Xunit;

public class UndoTests : GameTest
{
    [Fact]
    public void UndoUnfoldsTheLastFoldAndAtZeroAVideoRefillsTheCountWhichSurvivesARestart()
    {
        Unlock(2);
        PlayLevel(2);
        Assert.Equal(3, Game.undoCount.Value);

        Swipe(1, 3, FoldDirection.Down);
        Tap("Undo");
        Assert.Equal(2, ShapeAt(1, 3).shape.Tiles.Count);
        Assert.Equal(2, Game.undoCount.Value);

        Swipe(1, 3, FoldDirection.Down);
        Tap("Undo");
        Swipe(1, 3, FoldDirection.Down);
        Tap("Undo");
        Assert.Equal(0, Game.undoCount.Value);

        Launch();
        Assert.Equal(0, Game.undoCount.Value);
        PlayLevel(2);
        // At zero the Undo button shows "+"; tapping it refills the count to 3.
        Assert.Contains("+", Texts());
        Tap("Undo");
        Assert.Equal(3, Game.undoCount.Value);

        Launch();
        Assert.Equal(3, Game.undoCount.Value);
    }

    [Fact]
    public void UndoWithoutStepsIsIgnoredAndTheCountStopsAtZero()
    {
        Unlock(2);
        PlayLevel(2);
        // An undo request made before any fold leaves the count at 3.
        Contexts.sharedInstance.input.CreateEntity().isUndo = true;
        Run(0.5f);
        Assert.Equal(3, Game.undoCount.Value);

        Swipe(1, 3, FoldDirection.Down);
        // With the count forced to zero, the undo still returns the shape to 2 tiles, but the
        // count stays at 0 and does not go below it.
        Game.ReplaceUndoCount(0);
        Contexts.sharedInstance.input.CreateEntity().isUndo = true;
        Run(0.5f);
        Assert.Equal(2, ShapeAt(1, 3).shape.Tiles.Count);
        Assert.Equal(0, Game.undoCount.Value);
    }
}
