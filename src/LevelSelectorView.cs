/*
 * Modal level-selection screen. Link builds one LevelItemView per level texture on first use. On
 * every link it refreshes each item from the saved highest level, scrolls toward that level, shows
 * the screen and subscribes to the close-all-popups event. Show, Hide and Suspend chain the
 * UiScreen animation with the base modal behaviour. The close event only marks the linked entity
 * destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;

public class LevelSelectorView
    : ModalUnityView, IAnyCloseAllPopupsListener
{
    [SerializeField] private LevelItemView _levelItemPrefab;
    [SerializeField] private Transform _levelItemParent;
    [SerializeField] private UnityEngine.UI.ScrollRect _scrollRect;
    
    private List<LevelItemView> _levelItemViews;
    
    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);

        // Items are built once on the first Link. Later links refresh the lock, star and blink
        // state.
        if (_levelItemViews == null)
        {
            _levelItemViews = new List<LevelItemView>();
            for (var i = 0; i < _contexts.config.level.LevelTextures.Length; i++)
            {
                var levelItemView = Object.Instantiate(_levelItemPrefab, _levelItemParent);
                levelItemView.Setup(i);
                // HighestLevel is the furthest level reached: levels up to it are playable, levels
                // before it get a star, and it alone blinks.
                levelItemView.SetActive(i <= SavegameService.Instance.HighestLevel);
                levelItemView.SetStar(i < SavegameService.Instance.HighestLevel);
                levelItemView.SetBlink(i == SavegameService.Instance.HighestLevel);
                _levelItemViews.Add(levelItemView);
            }
        }
        else
        {
            for (var i = 0; i < _contexts.config.level.LevelTextures.Length; i++)
            {
                _levelItemViews[i].SetActive(i <= SavegameService.Instance.HighestLevel);
                _levelItemViews[i].SetStar(i < SavegameService.Instance.HighestLevel);
                _levelItemViews[i].SetBlink(i == SavegameService.Instance.HighestLevel);
            }
        }

        var count = _contexts.config.level.LevelTextures.Length;
        var highestLevel = SavegameService.Instance.HighestLevel;
        // The fraction of levels reached sets the scroll target; normalized position 1 is the top.
        // Example: highest 5 of 20 gives 0.25, so the list scrolls to 0.75.
        var progress = (float) highestLevel / count;
        // The short delay gives the freshly created items time to lay out before the scroll tween
        // starts.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            _scrollRect.DOVerticalNormalizedPos(1f - progress, 0.5f);
        });

        GetComponent<UiScreen>().Show();
        _linkedEntity.AddAnyCloseAllPopupsListener(this);
    }

    /// <summary>
    /// Base Show runs with no callback; the caller's callback fires only after the UiScreen show
    /// animation finishes.
    /// </summary>
    public override void Show(System.Action<ModalUnityView> onComplete)
    {
        base.Show(null);
        GetComponent<UiScreen>().Show(screen => onComplete?.Invoke(this));
    }

    /// <summary>
    /// The screen animates out first, and the base Hide, with the caller's callback, runs only
    /// after that.
    /// </summary>
    public override void Hide(System.Action<ModalUnityView> onComplete)
    {
        GetComponent<UiScreen>().Hide(screen => base.Hide(onComplete));
    }

    public override void Suspend(System.Action<ModalUnityView> onComplete)
    {
        GetComponent<UiScreen>().Suspend(screen => base.Suspend(onComplete));
    }

    /// <summary>
    /// Destroying the linked entity is the only reaction; the unique close flag itself is destroyed
    /// at cleanup.
    /// </summary>
    public void OnAnyCloseAllPopups(GameEntity entity)
    {
        _linkedEntity.isDestroyed = true;
    }
}
