/*
 * Checks that level 2 loads a 16-tile board with its two starting shapes and their colours. It
 * also checks when the Skip and Hint buttons show across levels, and after continuing straight
 * from a completed level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void BoardAndShapesComeFromTheImageAndTheBottomButtonsFollowTheLevel()
    {
        Unlock(5);
        PlayLevel(2);

        Assert.Equal(16, Game.levelShape.Tiles.Count);
        Assert.Equal(new HashSet<Vector2Int> { new Vector2Int(1, 3), new Vector2Int(2, 3) }, ShapeAt(1, 3).shape.Tiles);
        Assert.Equal(new HashSet<Vector2Int> { new Vector2Int(3, 2), new Vector2Int(4, 2) }, ShapeAt(3, 2).shape.Tiles);
        // The palette is shifted by the level, so the image's colours give shapes 0 and 1.
        Assert.Equal(0, ShapeAt(1, 3).shapeColor.Value);
        Assert.Equal(1, ShapeAt(3, 2).shapeColor.Value);
        // Index 2 is labelled "Level 3" because labels count from one, as PlayLevel's button text
        // does.
        Assert.Contains("Level 3", Texts());
        Assert.NotNull(GameObject.Find("Skip"));
        Assert.NotNull(GameObject.Find("Hint"));

        // Below MinLevelForSkip and on the last level the buttons hide.
        PlayLevel(1);
        Assert.Null(GameObject.Find("Skip"));
        PlayLevel(5);
        // Level index 5 is labelled "Level 6".
        Assert.Contains("Level 6", Texts());
        Assert.Null(GameObject.Find("Skip"));
    }

    [Fact]
    public void ContinuingRightAfterTheLevelIsCompleteKeepsTheBottomButtons()
    {
        // No ad is available here, so Continue has no ad step to wait through.
        AdNetwork.HasAd = false;
        Unlock(2);
        PlayLevel(2);
        Swipe(1, 3, FoldDirection.Down);
        Swipe(1, 3, FoldDirection.Down);
        Swipe(3, 2, FoldDirection.UpperRight);
        // The last fold gets only 0.1 s before Continue is tapped, so the Skip button must still
        // come back for level 3.
        Swipe(3, 2, FoldDirection.Down, 0.1f);
        Tap("Continue");

        Assert.Equal(3, Game.currentLevel.Value);
        Assert.NotNull(GameObject.Find("Skip"));
    }
}
