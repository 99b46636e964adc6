/*
 * The colours, sprite and icon styles that one theme supplies for the loading screen, the in-game
 * and splash icons, and level and empty tiles.
 */
using UnityEngine;

public interface IThemeConfig
{
    Sprite AsyncLoadingBackgroundSprite { get; }
    Color AsyncLoadingBackgroundColor { get; }
    Color AsyncLoadingInnerColor { get; }
    Color AsyncLoadingOuterColor { get; }
    UiIconStyleContent InGameIcon { get; }
    UiIconStyleContent SplashScreenIcon { get; }
    Color LevelColor { get; }
    Color EmptyTileColor { get; }
}
