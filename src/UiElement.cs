using System;
using UnityEngine;

/// <summary>
/// Tells the themeable parts of a UI object when the theme config changes.
/// </summary>
public class UiElement : MonoBehaviour, IAnyThemeConfigListener
{
    public event Action<IThemeConfig> OnThemeChanged;

    private ConfigEntity _configListener;

    private void Awake()
    {
        _configListener = Contexts.sharedInstance.config.CreateEntity();
        _configListener.AddAnyThemeConfigListener(this);
    }

    private void OnDestroy()
    {
        _configListener.Destroy();
    }

    public void OnAnyThemeConfig(ConfigEntity entity, IThemeConfig value)
    {
        OnThemeChanged?.Invoke(value);
    }
}
