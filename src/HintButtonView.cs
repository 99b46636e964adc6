/*
 * Bottom-bar hint button. A click fades in an overlay and plays a rewarded video. On success it
 * saves the hint as unlocked for the current level, marks every hint entity to show, and restarts
 * the level. A failed video or the second callback re-enables the button. The enabled state
 * follows whether the current level's hint is still locked, and completing a level disables the
 * button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintButtonView : BottomUiButton, IAnyLevelCompleteListener, IAnyCurrentLevelListener
{
    [SerializeField]
    private Image _overlayImage;
    private GameEntity _listener;

    public override void Setup(Contexts contexts)
    {
        base.Setup(contexts);
        _contexts = contexts;

        _button.AddClickListener(_ => Click());

        GameContext gameContext = contexts.game;
        _listener = gameContext.CreateEntity();
        _listener.AddAnyLevelCompleteListener(this);
        _listener.AddAnyCurrentLevelListener(this);
        
        // Starts enabled only while no entity has the show-hint flag.
        bool isButtonEnabled = gameContext.GetEntities(GameMatcher.ShowHint).Length == 0;
        SetEnabled(isButtonEnabled);
    }

    private void OnDestroy()
    {
        _listener?.Destroy();
    }

    private void Click()
    {
        SetEnabled(false);
        // Moved last among its siblings so the overlay draws above them.
        _overlayImage.transform.SetAsLastSibling();
        
        _overlayImage.DOFade(1, .4f).OnComplete(() =>
        {
            AdService.Instance.ShowRewardedVideo("Hint", success =>
            {
                if (success && _contexts.game.hasCurrentLevel)
                {
                    int level = _contexts.game.currentLevel.Value;
                    SavegameService.Instance.SetHintEnable(level, true);
                    foreach (var hint in _contexts.game.GetEntities(GameMatcher.Hint))
                    {
                        hint.isShowHint = true;
                    }
                    
                    // Restart true makes the start-level system skip the color shuffle and the
                    // hint reset, so the unlock saved above survives the reload.
                    _contexts.input.CreateEntity().AddStartLevel(_contexts.game.currentLevel.Value, true);
                }
                else
                {
                    SetEnabled(true);
                }
                _overlayImage.DOFade(0, .4f);
            }, () =>
            {
                _overlayImage.DOFade(0, .4f);
                SetEnabled(true);
            });
        });
    }
    

    public void OnAnyLevelComplete(GameEntity entity)
    {
        SetEnabled(false);
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value)
    {
        bool show = !SavegameService.Instance.IsHintEnable(value);
        SetEnabled(show);

    }
    
    
}
