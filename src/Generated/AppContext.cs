/*
 * Sets up the app context: component and listener slot indices, typed accessors on entities and on
 * the context, matchers, listener interfaces, and the three event systems. Flags add one shared
 * component instance or remove it. Unique components each live on their own entity, which is found
 * through a matcher group. SetUnique creates that entity and throws if it already exists, while
 * ReplaceUnique updates it or creates one. Listener slots come after the component slots, and
 * TotalComponents sizes every entity's slot array.
 */
using Entitas;
using static Entitas.CodeGeneration.Attributes.EventTarget;
using static Entitas.CodeGeneration.Attributes.EventType;
using L = AppComponentsLookup;

// Entitas generated code for the app context, by hand in a compact form, with its events.

public static class AppComponentsLookup
{
    /// <summary>
    /// Each index is a slot in every entity's component array. The indices must be distinct and
    /// below TotalComponents.
    /// </summary>
    public const int AdsDisabled = 0, AdTransition = 1, AsyncLoading = 2, InterstitialsSeen = 3, Localization = 4,
        MainCamera = 5, SafeArea = 6, TapticImpactFeedback = 7;
    /// <summary>
    /// Listener lists occupy the slots that follow the eight components.
    /// </summary>
    public const int AnyAdsDisabledListener = 8, AnyAdTransitionListener = 9, AnyAsyncLoadingRemovedListener = 10;
    /// <summary>
    /// Eight component slots plus three listener slots give 11. Adding a component or an event
    /// means raising this number.
    /// </summary>
    public const int TotalComponents = 11;
}

public sealed partial class AppEntity : Entity
{
    /// <summary>
    /// Setting the current value again does nothing, so no group or event fires for it.
    /// </summary>
    public bool areAdsDisabled { get => HasComponent(L.AdsDisabled); set => this.SetFlag<AdsDisabledComponent>(L.AdsDisabled, value); }
    public bool isAdTransition { get => HasComponent(L.AdTransition); set => this.SetFlag<AdTransitionComponent>(L.AdTransition, value); }
    public bool isAsyncLoading { get => HasComponent(L.AsyncLoading); set => this.SetFlag<AsyncLoadingComponent>(L.AsyncLoading, value); }

    public InterstitialsSeenComponent interstitialsSeen => (InterstitialsSeenComponent)GetComponent(L.InterstitialsSeen);
    /// <summary>
    /// This adds the component, or swaps in a new one if it is already there.
    /// </summary>
    public void ReplaceInterstitialsSeen(int newValue) => ReplaceComponent(L.InterstitialsSeen, new InterstitialsSeenComponent { Value = newValue });

    public LocalizationComponent localization => (LocalizationComponent)GetComponent(L.Localization);
    public MainCameraComponent mainCamera => (MainCameraComponent)GetComponent(L.MainCamera);
    public SafeAreaComponent safeArea => (SafeAreaComponent)GetComponent(L.SafeArea);

    public TapticImpactFeedbackComponent tapticImpactFeedback => (TapticImpactFeedbackComponent)GetComponent(L.TapticImpactFeedback);
    public bool hasTapticImpactFeedback => HasComponent(L.TapticImpactFeedback);
    /// <summary>
    /// Entitas throws if the entity already has this component.
    /// </summary>
    public void AddTapticImpactFeedback(ImpactFeedback newValue) =>
        AddComponent(L.TapticImpactFeedback, new TapticImpactFeedbackComponent { Value = newValue });

    /// <summary>
    /// Each call appends to the list in the listener slot, then replaces the component so groups
    /// see the change.
    /// </summary>
    public void AddAnyAdsDisabledListener(IAnyAdsDisabledListener value) => this.AddListener(L.AnyAdsDisabledListener, value);
    public void AddAnyAdTransitionListener(IAnyAdTransitionListener value) => this.AddListener(L.AnyAdTransitionListener, value);
    public void AddAnyAsyncLoadingRemovedListener(IAnyAsyncLoadingRemovedListener value) => this.AddListener(L.AnyAsyncLoadingRemovedListener, value);
}

/// <summary>Members of the [Unique] components.</summary>
public sealed partial class AppContext : Context<AppEntity>
{
    /// <summary>
    /// Every entity is created with TotalComponents slots.
    /// </summary>
    public AppContext() : base(L.TotalComponents, () => new AppEntity()) { }

    public bool areAdsDisabled
    {
        // True while an entity holding the flag exists. Setting it true creates a new entity that
        // carries only the flag.
        get => this.Unique(AppMatcher.AdsDisabled) != null;
        // Setting it false destroys that whole entity. The event fires on Added only, so listeners
        // hear the flag go on but never hear it go off.
        set => this.SetUniqueFlag(AppMatcher.AdsDisabled, value, e => e.areAdsDisabled = true);
    }

    public bool isAdTransition
    {
        get => this.Unique(AppMatcher.AdTransition) != null;
        // Setting the value to what it already is does nothing, so repeated calls fire no extra
        // events.
        set => this.SetUniqueFlag(AppMatcher.AdTransition, value, e => e.isAdTransition = true);
    }

    /// <summary>
    /// This throws a NullReferenceException when no entity holds the component yet.
    /// </summary>
    public InterstitialsSeenComponent interstitialsSeen => this.Unique(AppMatcher.InterstitialsSeen).interstitialsSeen;
    /// <summary>
    /// Throws if the count is already set, so it belongs to start-up. Later changes go through
    /// ReplaceInterstitialsSeen.
    /// </summary>
    public AppEntity SetInterstitialsSeen(int newValue) =>
        this.SetUnique(AppMatcher.InterstitialsSeen, e => e.ReplaceInterstitialsSeen(newValue));
    /// <summary>
    /// Updates the existing holder, or creates an entity to hold the count if none exists.
    /// </summary>
    public void ReplaceInterstitialsSeen(int newValue) =>
        this.ReplaceUnique(AppMatcher.InterstitialsSeen, e => e.ReplaceInterstitialsSeen(newValue));

    public LocalizationComponent localization => this.Unique(AppMatcher.Localization).localization;
    public AppEntity SetLocalization(Localizations.Localization newValue) =>
        this.SetUnique(AppMatcher.Localization, e => e.AddComponent(L.Localization, new LocalizationComponent { value = newValue }));

    public MainCameraComponent mainCamera => this.Unique(AppMatcher.MainCamera).mainCamera;
    public AppEntity SetMainCamera(MainCameraView newValue) =>
        this.SetUnique(AppMatcher.MainCamera, e => e.AddComponent(L.MainCamera, new MainCameraComponent { Value = newValue }));

    public SafeAreaComponent safeArea => this.Unique(AppMatcher.SafeArea).safeArea;
    /// <summary>
    /// Both insets are stored exactly as passed. GameController passes the distances from the
    /// screen's top and bottom edges.
    /// </summary>
    public AppEntity SetSafeArea(float newTop, float newBottom) =>
        this.SetUnique(AppMatcher.SafeArea, e => e.AddComponent(L.SafeArea, new SafeAreaComponent { Top = newTop, Bottom = newBottom }));
}

/// <summary>
/// The matchers are created once and reused, so every GetGroup call with one of them returns the
/// same group.
/// </summary>
public sealed class AppMatcher
{
    public static IMatcher<AppEntity> AdsDisabled { get; } = Matcher<AppEntity>.AllOf(L.AdsDisabled);
    public static IMatcher<AppEntity> AdTransition { get; } = Matcher<AppEntity>.AllOf(L.AdTransition);
    public static IMatcher<AppEntity> InterstitialsSeen { get; } = Matcher<AppEntity>.AllOf(L.InterstitialsSeen);
    public static IMatcher<AppEntity> Localization { get; } = Matcher<AppEntity>.AllOf(L.Localization);
    public static IMatcher<AppEntity> MainCamera { get; } = Matcher<AppEntity>.AllOf(L.MainCamera);
    public static IMatcher<AppEntity> SafeArea { get; } = Matcher<AppEntity>.AllOf(L.SafeArea);
    public static IMatcher<AppEntity> TapticImpactFeedback { get; } = Matcher<AppEntity>.AllOf(L.TapticImpactFeedback);
}

public interface IAnyAdsDisabledListener { void OnAnyAdsDisabled(AppEntity entity); }
public interface IAnyAdTransitionListener { void OnAnyAdTransition(AppEntity entity); }
public interface IAnyAsyncLoadingRemovedListener { void OnAnyAsyncLoadingRemoved(AppEntity entity); }

/// <summary>The app events, by component name (all priority 0).</summary>
public sealed class AppEventSystems : EventSystemsFeature<AppEntity>
{
    /// <summary>
    /// AdsDisabled and AdTransition notify every holder of their listener slot when the flag is
    /// added.
    /// </summary>
    public AppEventSystems(Contexts contexts) : base(contexts.app)
    {
        Event<AdsDisabledComponent, IAnyAdsDisabledListener>(L.AdsDisabled, L.AnyAdsDisabledListener, Any, Added, (l, e, _) => l.OnAnyAdsDisabled(e));
        Event<AdTransitionComponent, IAnyAdTransitionListener>(L.AdTransition, L.AnyAdTransitionListener, Any, Added,
            (l, e, _) => l.OnAnyAdTransition(e));
        // AsyncLoading fires when the flag is removed, including when its entity is destroyed. The
        // listener then gets the entity without the component.
        Event<AsyncLoadingComponent, IAnyAsyncLoadingRemovedListener>(L.AsyncLoading, L.AnyAsyncLoadingRemovedListener, Any, Removed,
            (l, e, _) => l.OnAnyAsyncLoadingRemoved(e));
    }
}
