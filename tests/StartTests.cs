/*
 * Starts from the main menu with no saved progress to check the level selector. A locked level
 * button does nothing, an unlocked one starts the level and closes the menus, and a selector
 * opened from settings returns there.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MainMenuOpensSelectorAndAnUnlockedLevelStartsClosingMenus()
    {
        Assert.True(IsOpen("MainMenu"));
        Tap("Play");
        Assert.True(IsOpen("LevelSelectorScreen"));

        // Button "2" is level index 1, which is still locked, so no current level is set.
        Tap("2");
        Assert.False(Game.hasCurrentLevel);

        Tap("1");
        Assert.Equal(0, Game.currentLevel.Value);
        Assert.False(IsOpen("MainMenu"));
        Assert.False(IsOpen("LevelSelectorScreen"));
    }

    [Fact]
    public void LevelsOpensTheSelectorAsAModalOverTheSettings()
    {
        Tap("Settings");
        Tap("Levels");
        Assert.True(IsOpen("LevelSelectorScreen"));
        Assert.False(IsOpen("SettingsScreen"));

        Tap("1");
        Assert.True(IsOpen("SettingsScreen"));
    }
}
