/*
 * Base for bottom-bar buttons: Setup stores the shared contexts, and SetEnabled toggles
 * interactivity and shows disabled buttons at half opacity.
 */
using Localizations;
using UnityEngine;
using UnityEngine.UI;

public class BottomUiButton : MonoBehaviour
{
    [SerializeField]
    protected UiInGameButton _button;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    protected Contexts _contexts;

    public void SetEnabled(bool isEnabled)
    {
        _button.IsEnabled = isEnabled;
        _canvasGroup.alpha = isEnabled ? 1 : .5f;
    }

    public virtual void Setup(Contexts contexts)
    {
        _contexts = contexts;
    }
}
