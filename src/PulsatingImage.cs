/*
 * Pulses an image between transparent black and the theme's in-game icon color. The color follows
 * theme changes through a listener on its own config entity, and that entity is destroyed with
 * this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulsatingImage : MonoBehaviour, IAnyThemeConfigListener
{
    [SerializeField] private Image _image;
    [SerializeField] private float _frequency;

    private Color _color;
    private Color _toFadeColor;
    private ConfigEntity _configListener;

    private void Awake()
    {
        _color = Contexts.sharedInstance.config.theme.InGameIcon.Color;
        _toFadeColor = Color.black.SetA(0f);

        _configListener = Contexts.sharedInstance.config.CreateEntity();
        _configListener.AddAnyThemeConfigListener(this);
    }

    private void OnDestroy()
    {
        _configListener.Destroy();
    }

    private void Update()
    {
        // The lerp factor swings between 0.5 and 1.0, so the image never drops below halfway to
        // the theme color; one cycle lasts 2π/_frequency seconds.
        _image.color = Color.Lerp(_toFadeColor, _color, 0.75f + 0.25f * Mathf.Sin(_frequency * Time.time));
    }

    public void OnAnyThemeConfig(ConfigEntity entity, IThemeConfig value)
    {
        _color = value.InGameIcon.Color;
    }
}
