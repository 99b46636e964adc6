/// <summary>
/// Names two icon styles, one in-game and one for the splash screen.
/// </summary>
public enum UiIconStyle
{
    InGame,
    SplashScreen
}
