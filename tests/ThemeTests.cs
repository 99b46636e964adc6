/*
 * Checks the cover shown while an ad plays, and how the theme config colours the board mesh, the
 * icons and the loading background, including a theme replaced while the game runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThemeTests : GameTest
{
    [Fact]
    public void WhileAnAdShowsTheLoadingCoverFadesInAndGoesAfter()
    {
        Unlock(2);
        PlayLevel(2);
        // Waiting only 0.2 s after Skip catches the cover partway through its fade, so its alpha
        // lies between 0.1 and 0.99.
        Tap("Skip", 0.2f);

        Assert.True(Contexts.sharedInstance.app.isAdTransition);
        var cover = GameObject.Find("AdTransition").GetComponent<Image>();
        Assert.InRange(cover.color.a, 0.1f, 0.99f);
        // A simulated ad click must show up as a logged parameter with value rewarded_video_click.
        AdNetwork.Click();
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.LoggedEvents, e => e.Parameters.Any(p => "rewarded_video_click".Equals(p.Value)));
        Run(1);
        Assert.False(Contexts.sharedInstance.app.isAdTransition);
        Assert.False(IsOpen("AsyncLoading"));
    }

    [Fact]
    public void TheThemeColoursTheBoardTheIconsAndTheLoadingView()
    {
        Unlock(2);
        PlayLevel(2);
        var theme = Contexts.sharedInstance.config.theme;
        var block = new MaterialPropertyBlock();
        GameObject.Find("Mesh").GetComponent<MeshRenderer>().GetPropertyBlock(block);
        Assert.Equal(theme.LevelColor, block.GetColor("_Color"));
        Assert.Equal(theme.InGameIcon.Color, Object.FindObjectsOfType<UiIcon>().First().Image.color);

        var newTheme = ScriptableObject.CreateInstance<ThemeConfig>();
        newTheme.InGameIcon = new UiIconStyleContent { Color = Color.black };
        newTheme.AsyncLoadingBackgroundColor = Color.white;
        var config = Contexts.sharedInstance.config;
        // Replacing the ThemeConfig component on the config entity swaps the theme; the Skip tap
        // after it gives the views time to take the new colours.
        config.GetGroup(ConfigMatcher.ThemeConfig).GetSingleEntity()
            .ReplaceComponent(ConfigComponentsLookup.ThemeConfig, new ThemeConfigComponent { value = newTheme });
        Tap("Skip", 0.2f);

        Assert.Equal(Color.black, Object.FindObjectsOfType<UiIcon>().First().Image.color);
        Assert.Equal(Color.white, GameObject.Find("Background").GetComponent<Image>().color);
        // The final second lets the ad transition run to its end before the test is disposed.
        Run(1);
    }
}
