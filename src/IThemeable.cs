/// <summary>
/// A UI part that recolours itself from the theme while IsThemeable is set.
/// </summary>
public interface IThemeable
{
    UiElement UiElement { get; }
    bool IsThemeable { get; set; }
    void AddThemeEventListeners();
    void RemoveThemeEventListeners();
    void OnThemeChanged(IThemeConfig themeConfig);
}
