/*
 * Plays a short message: the view scales to 1.2 over 3 s while its canvas group fades in after 0.8
 * s, holds for 0.3 s, fades out over 1 s, and then marks the linked entity destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class NoMoreMovesView : UnityView
{
    [SerializeField] private CanvasGroup _canvasGroup;
    
    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);
        _canvasGroup.alpha = 0;
        transform.DOScale(Vector3.one * 1.2f, 3);
        DOTween.Sequence()
            .AppendInterval(0.8f)
            .Append(_canvasGroup.DOFade(1, 0.6f))
            .AppendInterval(0.3f)
            .Append(_canvasGroup.DOFade(0, 1))
            .OnComplete(() =>
            {
                _linkedEntity.isDestroyed = true;
            });
    }
}
