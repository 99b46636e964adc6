/*
 * Controls a hint button. It hides while a hint is shown and returns only when that same hint is
 * removed. After a level change it appears after a ten-second unscaled delay, and only if that
 * level's hint is not yet unlocked. A repeated event for the same level applies the state at once.
 * The click path works like the bottom-bar hint button: overlay fade, rewarded video, then on
 * success unlock the hint and restart the level.
 */
using DG.Tweening;
using Localizations;
using UnityEngine;
using UnityEngine.UI;

public class HintUIView : MonoBehaviour, IAnyShowHintListener, IAnyShowHintRemovedListener, IAnyLevelCompleteListener, IAnyCurrentLevelListener
{
    /// <summary>
    /// Creation index of the show-hint entity that hid the button; -1 means none.
    /// </summary>
    private int _currentIndex = -1;

    /// <summary>
    /// Last level handled; -1 makes the first event count as a change.
    /// </summary>
    private int _currentLevel = -1;
    
    public UiInGameButton HintButton;

    [SerializeField]
    private Image _overlayImage;
    private Tween _showDelayedTween;
    
    private static SavegameService _savegameService => SavegameService.Instance;

    void Awake()
    {
    }

    public void OnAnyShowHint(GameEntity entity)
    {
        _currentIndex = entity.creationIndex;
        HintButton.gameObject.SetActive(false);
        HintButton.IsEnabled = false;
    }

    public void OnAnyShowHintRemoved(GameEntity entity)
    {
        // Only removal of the entity that hid the button brings it back.
        if (entity.creationIndex != _currentIndex)
        {
            return;
        }

        HintButton.gameObject.SetActive(true);
        HintButton.IsEnabled = true;
    }

    private void Click()
    {
        HintButton.IsEnabled = false;
        _overlayImage.transform.SetAsLastSibling();

        _overlayImage.DOFade(1, .4f).OnComplete(() =>
        {
            AdService.Instance.ShowRewardedVideo("Hint", success =>
            {
                Contexts contexts = Contexts.sharedInstance;
                if (success && contexts.game.hasCurrentLevel)
                {
                    int level = contexts.game.currentLevel.Value;
                    _savegameService.SetHintEnable(level, true);
                    foreach (var hint in contexts.game.GetEntities(GameMatcher.Hint))
                    {
                        hint.isShowHint = true;
                    }
                    
                    HintButton.gameObject.SetActive(false);
                    HintButton.IsEnabled = false;
                    contexts.input.CreateEntity().AddStartLevel(contexts.game.currentLevel.Value, true);
                }
                else
                {
                    HintButton.IsEnabled = true;
                }
                _overlayImage.DOFade(0, .4f);
            }, () =>
            {
                _overlayImage.DOFade(0, .4f);
                HintButton.IsEnabled = true;
            });
        });
    }

    public void OnAnyLevelComplete(GameEntity entity)
    {
        _currentIndex = -1;
        HintButton.gameObject.SetActive(false);
        HintButton.IsEnabled = false;
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value)
    {
        // Computed now and captured, so the delayed call uses the state at change time.
        bool show = !_savegameService.IsHintEnable(value);
        
        if (value != _currentLevel)
        {
            HintButton.gameObject.SetActive(false);
            HintButton.IsEnabled = false;
            // The pending show call of the previous level is dropped, not run.
            _showDelayedTween?.Kill();
            _showDelayedTween = DOVirtual.DelayedCall(10, () =>
            {
                HintButton.gameObject.SetActive(show);
                HintButton.IsEnabled = show;
            }, true);

            _currentLevel = value;
        }
        else
        {
            // Kill with completion runs any pending show callback at once, then the state is set
            // directly.
            _showDelayedTween?.Kill(true);
            HintButton.gameObject.SetActive(show);
            HintButton.IsEnabled = show;
        }

    }
}
