using UnityEngine;

public class ThemeConfig : ScriptableObject, IThemeConfig
{
    public Sprite AsyncLoadingBackgroundSprite;
    public Color AsyncLoadingBackgroundColor;
    public Color AsyncLoadingInnerColor;
    public Color AsyncLoadingOuterColor;
    public UiIconStyleContent InGameIcon;
    public UiIconStyleContent SplashScreenIcon;
    public Color LevelColor;
    public Color EmptyTileColor;

    Sprite IThemeConfig.AsyncLoadingBackgroundSprite => AsyncLoadingBackgroundSprite;
    Color IThemeConfig.AsyncLoadingBackgroundColor => AsyncLoadingBackgroundColor;
    Color IThemeConfig.AsyncLoadingInnerColor => AsyncLoadingInnerColor;
    Color IThemeConfig.AsyncLoadingOuterColor => AsyncLoadingOuterColor;
    UiIconStyleContent IThemeConfig.InGameIcon => InGameIcon;
    UiIconStyleContent IThemeConfig.SplashScreenIcon => SplashScreenIcon;
    Color IThemeConfig.LevelColor => LevelColor;
    Color IThemeConfig.EmptyTileColor => EmptyTileColor;
}
