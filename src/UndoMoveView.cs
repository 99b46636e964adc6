/*
 * Undo button that sends undo requests while charges remain and, once they run out, offers a
 * rewarded video that refills them to the configured count. It follows charges, step history,
 * level changes and completion through listeners on its own game entity, switching between a
 * numeric label and a video icon with a "+" label. Setup applies any existing charge count once
 * and then starts the object inactive.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UndoMoveView : BottomUiButton, 
    IAnyLevelCompleteListener,
    IAnyCurrentLevelListener,
    IAnyLevelStepsListener,
    IAnyUndoCountListener
{
    [SerializeField] private UiInGameButton _undoButton;
    [SerializeField] private Image _undoIconImage;
    [SerializeField] private Sprite _undoIcon;
    [SerializeField] private Sprite _undoVideoIcon;
    [SerializeField] private TextMeshProUGUI _undoCountText;
    [SerializeField] private Transform _undoCountSign;
    [SerializeField] private TextMeshProUGUI _undoButtonText;

    private Tween _showHideTween;
    private GameEntity _listener;

    public override void Setup(Contexts contexts)
    {
        base.Setup(contexts);
        _undoButton.AddClickListener(_ =>
        {
            Undo();
        });

        _contexts = contexts;
        _listener = _contexts.game.CreateEntity();
        _listener.AddAnyLevelCompleteListener(this);
        _listener.AddAnyLevelStepsListener(this);
        _listener.AddAnyUndoCountListener(this);
        _listener.AddAnyCurrentLevelListener(this);
        
        // Applies an already existing count now, so the icon and label are correct before any
        // change event.
        if (_contexts.game.hasUndoCount)
        {
            OnAnyUndoCount(null, _contexts.game.undoCount.Value);
        }

        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        _listener?.Destroy();
    }

    private void Undo()
    {
        // If the ad callback runs after this method returns, the check below still sees zero, so
        // the refill alone does not trigger an undo for this click.
        if (_contexts.game.undoCount.Value == 0)
        {
             AdService.Instance.ShowRewardedVideo("UndoRefill", success =>
            {
                if (success)
                {
                    _contexts.game.ReplaceUndoCount(_contexts.config.game.UndoRefillCount);
                    SavegameService.Instance.UndoCount = _contexts.config.game.UndoRefillCount;
                    // After a refill with no steps left to undo, the button is disabled.
                    if (_contexts.game.hasLevelSteps && (_contexts.game.levelSteps.Value.Count == 0))
                    {
                        Hide();
                    }
                }
            },
            () =>
                {
                });
        }
        
        if (_contexts.game.undoCount.Value > 0)
        {
            _contexts.input.CreateEntity().isUndo = true;
        }
    }

    public void OnAnyLevelComplete(GameEntity entity)
    {
        SetEnabled(false);
    }

    private void Hide()
    {
        SetEnabled(false);
    }

    private void Show()
    {
        SetEnabled(true);
    }

    public void OnAnyLevelSteps(GameEntity entity, Stack<LevelStep> value)
    {
        // Levels below 2 deactivate the whole object instead of only disabling the button.
        if (_contexts.game.hasCurrentLevel && _contexts.game.currentLevel.Value < 2)
        {
            gameObject.SetActive(false);
            return;
        }
        
        if (value.Count > 0)
        {
            Show();
            return;
        }

        // With no steps and zero charges the button is left as it is, so it stays available for
        // the refill video.
        if (_contexts.game.undoCount.Value > 0)
        {
            Hide();
        }
    }

    public void OnAnyUndoCount(GameEntity entity, int value)
    {
        // Zero switches to the video icon with "+"; any other value shows the number, so 3 shows
        // "3".
        if (value == 0)
        {
            SetButtonToReload();
            return;
        }

        SetButtonToUndo(value);
    }

    private void SetButtonToReload()
    {
        _undoIconImage.sprite = _undoVideoIcon;
        _undoButtonText.text = "Undo";
        _undoCountText.text = "+";
    }

    private void SetButtonToUndo(int value)
    {
        _undoCountText.text = value.ToString();
        _undoIconImage.sprite = _undoIcon;
        _undoButtonText.text = "Undo";
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value)
    {
        Show();
    }
}
