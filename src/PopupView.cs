using DG.Tweening;
using UnityEngine;

/// <summary>
/// A popup: Open shows it with a short scale-in, Close destroys its entity (and so the view).
/// </summary>
public class PopupView : UnityView
{
    public void Open()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.one * .8f;
        transform.DOScale(Vector3.one, .2f);
    }

    public void Close()
    {
        _linkedEntity.isDestroyed = true;
    }
}
