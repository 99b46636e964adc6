/*
 * Shows or hides the bottom button bar by fading its canvas group, based on the current level. On
 * Start it gives each button the shared contexts and registers one listener entity for level
 * changes and level completion. It then applies the saved highest level once, so the bar is right
 * before any event arrives. Completing a level always hides the bar.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BottomUiView : MonoBehaviour, IAnyCurrentLevelListener, IAnyLevelCompleteListener
{
    [SerializeField]
    private BottomUiButton[] _bottomUiButtons;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    private Contexts _contexts;
    private GameEntity _listener;

    private void Start()
    {
        _contexts = Contexts.sharedInstance;

        foreach (var button in _bottomUiButtons)
        {
            button.Setup(_contexts);
        }

        _listener = _contexts.game.CreateEntity();
        _listener.AddAnyCurrentLevelListener(this);
        _listener.AddAnyLevelCompleteListener(this);

        var level = SavegameService.Instance.HighestLevel;
        OnAnyCurrentLevel(null, level);
    }

    private void OnDestroy()
    {
        _listener?.Destroy();
    }

    private void Hide()
    {
        _canvasGroup.DOKill();
        _canvasGroup.DOFade(0, .5f).OnComplete(() =>
        {
            // Buttons are deactivated only after the fade-out finishes.
            foreach (var button in _bottomUiButtons)
            {
                button.gameObject.SetActive(false);
            }
        });
    }

    private void Show()
    {
        // A fade still running is dropped, so a pending hide cannot deactivate the shown buttons.
        _canvasGroup.DOKill();
        _canvasGroup.DOFade(1, .5f);
        foreach (var button in _bottomUiButtons)
        {
            button.gameObject.SetActive(true);
        }
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value)
    {

        // The last texture index and above hide the bar: with 10 textures, levels 9 and up hide
        // it.
        if (value >= _contexts.config.level.LevelTextures.Length - 1)
        {
            Hide();
            return;
        }
        
        // Levels below the skip threshold also hide it.
        if (value < _contexts.config.game.MinLevelForSkip)
        {
            Hide();
            return;
        }
        
        Show();
        
    }

    public void OnAnyLevelComplete(GameEntity entity)
    {
        Hide();
    }
}
