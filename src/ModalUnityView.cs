using System;
using System.Collections.Generic;

/// <summary>
/// A view that can be opened modally (GameContextExtensions.CreateModalGameCanvasView): it
/// suspends the open modal under it, and when its entity is destroyed it hides first, then goes,
/// and the modal under it is shown again.
/// </summary>
public class ModalUnityView : UnityView
{
    private static readonly List<ModalUnityView> _openModals = new List<ModalUnityView>();

    public virtual void Show(Action<ModalUnityView> onComplete)
    {
        gameObject.SetActive(true);
        onComplete?.Invoke(this);
    }

    public virtual void Hide(Action<ModalUnityView> onComplete)
    {
        gameObject.SetActive(false);
        onComplete?.Invoke(this);
    }

    public virtual void Suspend(Action<ModalUnityView> onComplete)
    {
        gameObject.SetActive(false);
        onComplete?.Invoke(this);
    }

    public void OpenModal()
    {
        if (_openModals.Count > 0)
        {
            _openModals[_openModals.Count - 1].Suspend(null);
        }

        _openModals.Add(this);
    }

    public override void OnDestroyed(GameEntity entity)
    {
        int index = _openModals.IndexOf(this);
        if (index < 0)
        {
            base.OnDestroyed(entity);
            return;
        }

        _openModals.RemoveAt(index);
        Hide(_ =>
        {
            base.OnDestroyed(entity);
            // Only the top modal uncovers the one under it.
            if (index == _openModals.Count && index > 0)
            {
                _openModals[index - 1].Show(null);
            }
        });
    }
}
