/*
 * Plays the tutorial level twice, checking the finger hint, the tutorial steps and the swipes that
 * fold. After the second completion the tutorial is saved as done and no longer starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    [Fact]
    public void TutorialShowsTheExpectedSwipeOnlyThatSwipeFoldsAndItEndsForGood()
    {
        PlayLevel(0);
        Assert.True(Game.isTutorial);
        var finger = GameObject.Find("Finger");
        Assert.NotNull(finger);
        Assert.True(finger.transform.position.y > 0.84f);
        Assert.Equal(6, Object.FindObjectsOfType<ShapeTileView>().Length);

        // In the first round UpperRight folds to three tiles, then Up completes the level and
        // clears the tutorial flag.
        Swipe(1, 0, FoldDirection.UpperRight);
        Assert.Equal(3, ShapeAt(1, 0).shape.Tiles.Count);
        Swipe(1, 0, FoldDirection.Up);
        Assert.True(Game.isLevelComplete);
        Assert.False(Game.isTutorial);

        Tap("Continue");
        // After Continue the tutorial is on again; this time Up leaves it at step 1, and
        // UpperRight then completes the level.
        Assert.True(Game.isTutorial);
        Swipe(1, 0, FoldDirection.Up);
        Assert.Equal(1, Game.tutorialStep.Step);
        Swipe(1, 0, FoldDirection.UpperRight);
        Assert.True(Game.isLevelComplete);

        Tap("Continue");
        Assert.False(Game.isTutorial);
        Assert.True(SavegameService.Instance.TutorialComplete);
        Assert.Null(GameObject.Find("Finger"));
        PlayLevel(0);
        Assert.False(Game.isTutorial);
    }
}
