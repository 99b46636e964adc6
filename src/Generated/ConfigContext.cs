/*
 * Holds each config asset as a unique component on its own entity in the config context. The short
 * accessors return the asset itself, and levelConfig returns its component. Setting the theme
 * config fires the context's one event, which reaches every holder of the theme listener slot with
 * the new value. GameController sets all five configs in Awake, and every accessor depends on
 * that: each one throws a NullReferenceException while its config is missing.
 */
using Entitas;
using static Entitas.CodeGeneration.Attributes.EventTarget;
using static Entitas.CodeGeneration.Attributes.EventType;
using L = ConfigComponentsLookup;

// Entitas generated code for the config context, by hand in a compact form, with its event and the
// short accessors theme/game/level/view/audio that the game reads.

public static class ConfigComponentsLookup
{
    public const int AudioConfig = 0, GameConfig = 1, LevelConfig = 2, ThemeConfig = 3, ViewConfig = 4;
    /// <summary>
    /// The theme listener list sits in the slot after the five configs.
    /// </summary>
    public const int AnyThemeConfigListener = 5;
    /// <summary>
    /// Five config slots plus one listener slot give 6.
    /// </summary>
    public const int TotalComponents = 6;
}

public sealed partial class ConfigEntity : Entity
{
    public AudioConfigComponent audioConfig => (AudioConfigComponent)GetComponent(L.AudioConfig);
    public GameConfigComponent gameConfig => (GameConfigComponent)GetComponent(L.GameConfig);
    public LevelConfigComponent levelConfig => (LevelConfigComponent)GetComponent(L.LevelConfig);
    public ThemeConfigComponent themeConfig => (ThemeConfigComponent)GetComponent(L.ThemeConfig);
    public ViewConfigComponent viewConfig => (ViewConfigComponent)GetComponent(L.ViewConfig);

    public void AddAnyThemeConfigListener(IAnyThemeConfigListener value) => this.AddListener(L.AnyThemeConfigListener, value);
}

/// <summary>Members of the [Unique] components.</summary>
public sealed partial class ConfigContext : Context<ConfigEntity>
{
    public ConfigContext() : base(L.TotalComponents, () => new ConfigEntity()) { }

    public AudioConfig audio => this.Unique(ConfigMatcher.AudioConfig).audioConfig.value;
    public GameConfig game => this.Unique(ConfigMatcher.GameConfig).gameConfig.value;
    /// <summary>
    /// Goes through levelConfig, which returns the component rather than only its value.
    /// </summary>
    public LevelConfig level => levelConfig.value;
    /// <summary>
    /// The theme is typed by its interface, so any IThemeConfig can be set.
    /// </summary>
    public IThemeConfig theme => this.Unique(ConfigMatcher.ThemeConfig).themeConfig.value;
    public ViewConfig view => this.Unique(ConfigMatcher.ViewConfig).viewConfig.value;
    public LevelConfigComponent levelConfig => this.Unique(ConfigMatcher.LevelConfig).levelConfig;

    /// <summary>
    /// Each Set creates the config's entity. A second call for the same config throws.
    /// </summary>
    public ConfigEntity SetAudioConfig(AudioConfig newValue) =>
        this.SetUnique(ConfigMatcher.AudioConfig, e => e.AddComponent(L.AudioConfig, new AudioConfigComponent { value = newValue }));
    public ConfigEntity SetGameConfig(GameConfig newValue) =>
        this.SetUnique(ConfigMatcher.GameConfig, e => e.AddComponent(L.GameConfig, new GameConfigComponent { value = newValue }));
    public ConfigEntity SetLevelConfig(LevelConfig newValue) =>
        this.SetUnique(ConfigMatcher.LevelConfig, e => e.AddComponent(L.LevelConfig, new LevelConfigComponent { value = newValue }));
    /// <summary>
    /// Adding the theme component triggers the theme event when the event systems next run.
    /// </summary>
    public ConfigEntity SetThemeConfig(IThemeConfig newValue) =>
        this.SetUnique(ConfigMatcher.ThemeConfig, e => e.AddComponent(L.ThemeConfig, new ThemeConfigComponent { value = newValue }));
    public ConfigEntity SetViewConfig(ViewConfig newValue) =>
        this.SetUnique(ConfigMatcher.ViewConfig, e => e.AddComponent(L.ViewConfig, new ViewConfigComponent { value = newValue }));
}

public sealed class ConfigMatcher
{
    public static IMatcher<ConfigEntity> AudioConfig { get; } = Matcher<ConfigEntity>.AllOf(L.AudioConfig);
    public static IMatcher<ConfigEntity> GameConfig { get; } = Matcher<ConfigEntity>.AllOf(L.GameConfig);
    public static IMatcher<ConfigEntity> LevelConfig { get; } = Matcher<ConfigEntity>.AllOf(L.LevelConfig);
    public static IMatcher<ConfigEntity> ThemeConfig { get; } = Matcher<ConfigEntity>.AllOf(L.ThemeConfig);
    public static IMatcher<ConfigEntity> ViewConfig { get; } = Matcher<ConfigEntity>.AllOf(L.ViewConfig);
}

/// <summary>
/// Listeners get the entity and the theme value separately, so they never need to unwrap the
/// component.
/// </summary>
public interface IAnyThemeConfigListener { void OnAnyThemeConfig(ConfigEntity entity, IThemeConfig value); }

public sealed class ConfigEventSystems : EventSystemsFeature<ConfigEntity>
{
    public ConfigEventSystems(Contexts contexts) : base(contexts.config)
    {
        // The value passed is the one the component holds when the event system runs.
        Event<ThemeConfigComponent, IAnyThemeConfigListener>(L.ThemeConfig, L.AnyThemeConfigListener, Any, Added,
            (l, e, c) => l.OnAnyThemeConfig(e, c.value));
    }
}
