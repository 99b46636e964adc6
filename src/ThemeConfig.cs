/*
 * A ScriptableObject holding the values IThemeConfig exposes: loading-screen sprite and colours,
 * two icon styles, and level and empty-tile colours. All are plain auto-properties.
 */
using UnityEngine;

public class ThemeConfig : ScriptableObject, IThemeConfig
{
    public Sprite AsyncLoadingBackgroundSprite { get; set; }
    public Color AsyncLoadingBackgroundColor { get; set; }
    public Color AsyncLoadingInnerColor { get; set; }
    public Color AsyncLoadingOuterColor { get; set; }
    public UiIconStyleContent InGameIcon { get; set; }
    public UiIconStyleContent SplashScreenIcon { get; set; }
    public Color LevelColor { get; set; }
    public Color EmptyTileColor { get; set; }
}
