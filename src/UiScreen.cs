using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A full screen of UI. Showing activates it and fades its CanvasGroup in, if it has one; hiding
/// and suspending deactivate it at once. Each calls onComplete when done.
/// </summary>
public class UiScreen : MonoBehaviour
{
    private const float _fadeDuration = .25f;

    private Tween _fade;

    public void Show()
    {
        Show(null);
    }

    public void Show(Action<UiScreen> onComplete)
    {
        _fade?.Kill();
        gameObject.SetActive(true);
        var canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            onComplete?.Invoke(this);
            return;
        }

        canvasGroup.alpha = 0;
        _fade = canvasGroup.DOFade(1, _fadeDuration).OnComplete(() => onComplete?.Invoke(this));
    }

    public void Hide(Action<UiScreen> onComplete)
    {
        _fade?.Kill();
        gameObject.SetActive(false);
        onComplete?.Invoke(this);
    }

    public void Suspend(Action<UiScreen> onComplete)
    {
        Hide(onComplete);
    }
}
