using UnityEngine.EventSystems;

/// <summary>
/// A HUD button that ignores clicks while disabled.
/// </summary>
public class UiInGameButton : UiButton
{
    public bool IsEnabled { get; set; } = true;

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (IsEnabled)
        {
            base.OnPointerClick(eventData);
        }
    }
}
