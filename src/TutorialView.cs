/*
 * Shows the tutorial finger and a level indicator in response to Entitas any-listener events from
 * the game context. Awake creates one entity that holds every listener. For state already present,
 * it calls the matching handler at once, so the view is correct even when created after the
 * tutorial started. OnDestroy destroys that entity to unsubscribe. The tutorial flag shows the
 * finger, its removal hides it, and each tutorial step animates it.
 */
using DG.Tweening;
using Entitas;
using UnityEngine;

public class TutorialView : MonoBehaviour, IAnyTutorialListener, IAnyTutorialRemovedListener, IAnyTutorialStepListener, IAnyCurrentLevelListener, IAnyLevelCompleteListener {
    [SerializeField] GameObject _finger;
    [SerializeField] GameObject _level;

    DG.Tweening.Tween _fingerTween;
    GameEntity _listener;

    void Awake() {
        var context = Contexts.sharedInstance.game;
        _listener = context.CreateEntity();
        _listener.AddAnyTutorialListener(this);
        if (context.isTutorial) {
            OnAnyTutorial(context.tutorialEntity);
        }
        _listener.AddAnyTutorialRemovedListener(this);
        _listener.AddAnyTutorialStepListener(this);
        if (context.hasTutorialStep) {
            OnAnyTutorialStep(context.tutorialStepEntity, context.tutorialStep.Level, context.tutorialStep.Step);
        }
        _listener.AddAnyCurrentLevelListener(this);
        if (context.hasCurrentLevel) {
            OnAnyCurrentLevel(context.currentLevelEntity, context.currentLevel.Value);
        }
        _listener.AddAnyLevelCompleteListener(this);
    }

    void OnDestroy() {
        _listener.Destroy();
    }

    public void OnAnyTutorial(GameEntity entity) {
        _fingerTween?.Kill();
        _finger.SetActive(true);
    }

    public void OnAnyTutorialRemoved(GameEntity entity) {
        _fingerTween?.Kill();
        _finger.SetActive(false);
    }

    public void OnAnyTutorialStep(GameEntity entity, int level, int step) {
        // Any previous loop is killed first, so only one tween drives the finger.
        _fingerTween?.Kill();
        var direction = Contexts.sharedInstance.config.game.TutorialSteps[level].Folds[step].ToVector2();
        var startPos = Vector3.zero;
        // Start positions are set by hand for levels 0 to 4; any other level starts at the origin.
        switch (level) {
            case 0:
                startPos = new Vector3(0.58f, 0.84f);
                break;
            case 1:
                startPos = new Vector3(1.16f, 0f);
                break;
            case 2:
                startPos = new Vector3(1.47f, 0.94f);
                break;
            case 3:
                startPos = new Vector3(1.68f, 0.1f);
                break;
            case 4:
                startPos = new Vector3(0.66f, 0.15f);
                break;
        }
        _finger.transform.position = startPos;
        // Moves from the start to the start plus the fold direction over one second; a loop count
        // of -1 repeats it until killed.
        _fingerTween = _finger.transform.DOMove(startPos + (Vector3)direction, 1).SetLoops(-1);
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value) {
        _level.SetActive(true);
    }

    public void OnAnyLevelComplete(GameEntity entity) {
        _level.SetActive(false);
    }
}
