/*
 * Shows the one-based, localized level label, updates it on each current-level change, and
 * refreshes it from the game context whenever the view is enabled again.
 */
using UnityEngine;

public class CurrentLevelView : MonoBehaviour, IAnyCurrentLevelListener {

    [SerializeField]
    private UiLabel _levelText;

    private GameEntity _gameListener;
    private Contexts _contexts;

    void Awake() {
        _contexts = Contexts.sharedInstance;
        _gameListener = _contexts.game.CreateEntity();
        _gameListener.AddAnyCurrentLevelListener(this);
    }

    void OnDestroy() {
        _gameListener?.Destroy();
    }

    void OnEnable() {
        if (_contexts.game.hasCurrentLevel) {
            OnAnyCurrentLevel(_contexts.game.currentLevelEntity, _contexts.game.currentLevel.Value);
        }
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value) {
        // Index 0 is shown as "1", passed as a string to the localized menu-level text.
        _levelText.Text = _contexts.app.localization.value.GameMenuLevel((value + 1).ToString());
    }

}
