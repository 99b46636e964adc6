/*
 * Tints an icon Image from the active theme and keeps it in step with theme changes. OnEnable
 * subscribes to the required UiElement's theme event and applies the colour. OnDisable
 * unsubscribes and clears the cached theme, so the next enable reads it again from the config
 * context.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UiElement))]
public class UiIcon : MonoBehaviour, IThemeable
{
    public Image Image;
    public UiIconStyle Style;
    [SerializeField] bool _isThemeable = true;

    UiElement _uiElement;
    IThemeConfig _themeConfig;

    /// <summary>
    /// Unknown styles fall back to the in-game icon colours.
    /// </summary>
    private UiIconStyleContent GetStyleContent(UiIconStyle style) {
        switch (style) {
            case UiIconStyle.InGame:
            return Theme.InGameIcon;
            case UiIconStyle.SplashScreen:
                return Theme.SplashScreenIcon;
        }
        return Theme.InGameIcon;
    }

    public Color Color {
        get { return Image.color; }
        set { Image.color = value; }
    }

    private void UpdateState() {
        // When IsThemeable is false the theme is ignored, leaving Color free to be set directly.
        if (IsThemeable) {
            UiIconStyleContent styleContent = GetStyleContent(Style);
            Image.color = styleContent.Color;
        }
    }

    public UiElement UiElement {
        get { return _uiElement ?? (_uiElement = GetComponent<UiElement>()); }
    }

    public bool IsThemeable {
        get { return _isThemeable; }
        set { _isThemeable = value; }
    }

    private IThemeConfig Theme {
        get { return _themeConfig ?? (_themeConfig = Contexts.sharedInstance.config.theme); }
    }

    void OnEnable()
    {
        AddThemeEventListeners();
        UpdateState();
    }

    void OnDisable()
    {
        RemoveThemeEventListeners();
        _themeConfig = null;
    }

    public void AddThemeEventListeners()
    {
        UiElement.OnThemeChanged += OnThemeChanged;
    }
    public void RemoveThemeEventListeners()
    {
        UiElement.OnThemeChanged -= OnThemeChanged;
    }
    public void OnThemeChanged(IThemeConfig themeConfig)
    {
        // Caches the pushed theme, so later updates use it instead of the config context until the
        // icon is disabled.
        _themeConfig = themeConfig;
        UpdateState();
    }
}
