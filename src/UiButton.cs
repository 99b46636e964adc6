using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A pointer click calls every click listener with this button.
/// </summary>
public class UiButton : MonoBehaviour, IPointerClickHandler
{
    private Action<UiButton> _onClick;

    public void AddClickListener(Action<UiButton> listener)
    {
        _onClick += listener;
    }

    public void RemoveAllClickListener()
    {
        _onClick = null;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // A listener may remove all listeners; the delegate being invoked still runs to the end.
        _onClick?.Invoke(this);
    }
}
