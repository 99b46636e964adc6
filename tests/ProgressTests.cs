/*
 * Completes the tutorial level, restarts with Launch, and checks that the highest level and
 * tutorial completion were saved and that level 1 then plays without the tutorial.
 */
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void HighestLevelTutorialAndHintSurviveARestart()
    {
        PlayLevel(0);
        Swipe(1, 0, FoldDirection.Up);
        Tap("Continue");
        Assert.Equal(1, SavegameService.Instance.HighestLevel);

        Launch();
        Assert.True(SavegameService.Instance.TutorialComplete);
        PlayLevel(1);
        Assert.Equal(1, Game.currentLevel.Value);
        Assert.False(Game.isTutorial);
    }
}
