/*
 * Awake fills the config and app uniques that the systems read, then sets up the tracking service
 * and records the session start. Next it links the canvas entity that later views are parented to,
 * and only then builds and initializes the systems. Update executes and cleans the systems once
 * per frame, and OnDestroy reports the session's length.
 */
using Entitas;
using Localizations;
using UnityEngine;

/// <summary>
/// The start: sets up the contexts, tracking, camera and game canvas, builds the systems and runs
/// them every frame. Logic runs first, then views are made, then events, then cleanup.
/// </summary>
public class GameController : MonoBehaviour
{
    private const string _tenjinApiKey = "TENJIN_API_KEY";

    private Contexts _contexts;
    private Systems _systems;

    private void Awake()
    {
        _contexts = Contexts.sharedInstance;
        // Each Set call throws if that config is already set, so Awake must run once per context
        // instance.
        _contexts.config.SetGameConfig(Resources.Load<GameConfig>("Configs/GameConfig"));
        _contexts.config.SetLevelConfig(Resources.Load<LevelConfig>("Configs/LevelConfig"));
        _contexts.config.SetViewConfig(Resources.Load<ViewConfig>("Configs/ViewConfig"));
        _contexts.config.SetAudioConfig(Resources.Load<AudioConfig>("Configs/AudioConfig"));
        _contexts.config.SetThemeConfig(Resources.Load<ThemeConfig>("Configs/ThemeConfig"));
        _contexts.app.SetLocalization(new Localization());
        // The top inset is the screen height minus the safe area's top edge, and the bottom inset
        // is its bottom edge. For a height of 2436 with yMax 2392 and yMin 34, that gives top 44
        // and bottom 34.
        _contexts.app.SetSafeArea(Screen.height - Screen.safeArea.yMax, Screen.safeArea.yMin);
        // The interstitial count starts at zero on each run.
        _contexts.app.SetInterstitialsSeen(0);

        var mainCamera = new GameObject("Main Camera", typeof(Camera), typeof(MainCameraView));
        mainCamera.GetComponent<MainCameraView>().Camera = mainCamera.GetComponent<Camera>();
        _contexts.app.SetMainCamera(mainCamera.GetComponent<MainCameraView>());

        TrackingService.Instance = new TrackingService(_contexts, new DebugTracker(), new UnityTracker(),
            new FirebaseTracker(), new FacebookTracker(), new TenjinTracker(_tenjinApiKey));
        // Consent is set before the session start, so the first tracked event already carries it.
        TrackingService.Instance.SetGdprConsent(true);
        TrackingService.Instance.TrackSessionStart();

        // The canvas must be flagged GameCanvas and linked before the systems start.
        // CreateGameCanvasView parents every new view under this entity's view.
        var canvas = Instantiate(Resources.Load<GameObject>("GameCanvas")).GetComponent<UnityView>();
        var canvasEntity = _contexts.game.CreateEntity();
        canvasEntity.isGameCanvas = true;
        canvasEntity.AddView(canvas);
        canvas.Link(_contexts, canvasEntity);

        // The systems run in the order they are added. Events follow the view step so new views
        // can hear them, and DestroyEntitySystem runs last in cleanup.
        _systems = new Feature("Game")
            .Add(new MainMenuFeature(_contexts))
            .Add(new StartLevelSystem(_contexts))
            .Add(new SetTutorialOnStartLevelSystem(_contexts))
            .Add(new ShapeFeature(_contexts))
            .Add(new UndoSystem(_contexts))
            .Add(new LevelCompleteSystem(_contexts))
            .Add(new LevelFailedSystem(_contexts))
            .Add(new NoMoreMovesSystem(_contexts))
            .Add(new PlayAudioSystem(_contexts, gameObject.AddComponent<AudioSource>()))
            .Add(new TapticFeedbackSystem(_contexts))
            .Add(new ViewSystem(_contexts))
            .Add(new EventSystems(_contexts))
            .Add(new CleanupSystems(_contexts))
            .Add(new DestroyEntitySystem(_contexts));
        // Initialize runs once here, before the first Update executes the systems.
        _systems.Initialize();
    }

    private void Update()
    {
        // Cleanup runs after Execute, so Destroyed entities and the one-frame entities last until
        // their events have fired.
        _systems.Execute();
        _systems.Cleanup();
    }

    private void OnDestroy()
    {
        // The session length is Time.time truncated to whole seconds.
        TrackingService.Instance.TrackSessionEnd((int) Time.time);
    }
}
