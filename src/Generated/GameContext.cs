/*
 * Gives the game context's entities typed access to their components through fixed integer
 * indices, and gives the context shortcuts for components it treats as unique.
 * GameComponentsLookup numbers every component slot and every event-listener slot. GameEntity
 * wraps the Entitas GetComponent, HasComponent, AddComponent, ReplaceComponent and RemoveComponent
 * calls with those indices. GameContext finds its singleton entities through the Unique helper,
 * and GameMatcher holds one reusable matcher for each queried component. Flag components carry no
 * data, so they appear as bool properties whose getter only tests for presence. The event code
 * addresses listeners by these same indices, so the two files must stay in step.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using L = GameComponentsLookup;

// Entitas generated code for the game context, by hand in a compact form: the members that the game calls.

public static class GameComponentsLookup
{
    /// <summary>
    /// Indices 0 to 25 hold the data and flag components. They address slots in each entity's
    /// component array, so every index must be distinct and below TotalComponents.
    /// </summary>
    public const int Asset = 0, CloseAllPopups = 1, CurrentLevel = 2, Destroyed = 3, Fold = 4, Folded = 5, FoldFail = 6,
        GameCanvas = 7, Hint = 8, LevelComplete = 9, LevelFailed = 10, LevelShape = 11, LevelSteps = 12, MainMenu = 13,
        Pause = 14, SelectedShape = 15, Shape = 16, ShapeColor = 17, ShapeComplete = 18, ShowHint = 19, Tutorial = 20,
        TutorialStep = 21, UndoCount = 22, Unfold = 23, Unfolded = 24, View = 25;
    /// <summary>
    /// Listener slots continue from 26 in the same numbering, so each listener list occupies a slot
    /// in the same component array as the component it watches.
    /// </summary>
    public const int AnyCloseAllPopupsListener = 26, AnyCurrentLevelListener = 27, AnyLevelCompleteListener = 28,
        AnyLevelStepsListener = 29, AnyShowHintListener = 30, AnyShowHintRemovedListener = 31, AnyTutorialListener = 32,
        AnyTutorialRemovedListener = 33, AnyTutorialStepListener = 34, AnyUndoCountListener = 35, DestroyedListener = 36,
        FoldFailListener = 37, LevelShapeListener = 38, SelectedShapeListener = 39, SelectedShapeRemovedListener = 40,
        ShapeColorListener = 41, ShapeCompleteListener = 42, ShapeListener = 43, ShowHintListener = 44;
    /// <summary>
    /// This is one past the highest index: the last listener slot is 44, and 44 + 1 = 45. A new
    /// component or listener needs a new index at the end and a higher count here.
    /// </summary>
    public const int TotalComponents = 45;
}

public sealed partial class GameEntity : Entity
{
    /// <summary>
    /// In Entitas, GetComponent throws when the entity lacks the component, so check hasAsset
    /// first. The same applies to every getter in this class.
    /// </summary>
    public AssetComponent asset => (AssetComponent)GetComponent(L.Asset);
    public bool hasAsset => HasComponent(L.Asset);
    /// <summary>
    /// This uses Add and has no Replace, so a second AddAsset on the same entity throws.
    /// </summary>
    public void AddAsset(string newValue) => AddComponent(L.Asset, new AssetComponent { Value = newValue });

    /// <summary>
    /// True means the empty component is present. Assignment goes through SetFlag with the matching
    /// component type.
    /// </summary>
    public bool isCloseAllPopups { get => HasComponent(L.CloseAllPopups); set => this.SetFlag<CloseAllPopupsComponent>(L.CloseAllPopups, value); }

    /// <summary>
    /// Only the replace path is exposed, and it works whether or not the entity already has a
    /// CurrentLevel.
    /// </summary>
    public CurrentLevelComponent currentLevel => (CurrentLevelComponent)GetComponent(L.CurrentLevel);
    public void ReplaceCurrentLevel(int newValue) => ReplaceComponent(L.CurrentLevel, new CurrentLevelComponent { Value = newValue });

    public bool isDestroyed { get => HasComponent(L.Destroyed); set => this.SetFlag<DestroyedComponent>(L.Destroyed, value); }

    public FoldComponent fold => (FoldComponent)GetComponent(L.Fold);
    public bool hasFold => HasComponent(L.Fold);
    /// <summary>
    /// ReplaceFold works with or without an existing Fold. RemoveFold throws when there is none, as
    /// any Entitas removal does, so pair it with hasFold.
    /// </summary>
    public void ReplaceFold(Vector2 newValue) => ReplaceComponent(L.Fold, new FoldComponent { Value = newValue });
    public void RemoveFold() => RemoveComponent(L.Fold);

    public FoldedComponent folded => (FoldedComponent)GetComponent(L.Folded);
    public bool hasFolded => HasComponent(L.Folded);
    /// <summary>
    /// The argument order here is folding point first, then direction. ReplaceUnfolded takes
    /// direction first.
    /// </summary>
    public void ReplaceFolded(Vector2 newFoldingPoint, FoldDirection newDirection) =>
        ReplaceComponent(L.Folded, new FoldedComponent { FoldingPoint = newFoldingPoint, Direction = newDirection });
    public void RemoveFolded() => RemoveComponent(L.Folded);

    /// <summary>
    /// There is no getter for this component here. Its three fields reach code through the FoldFail
    /// event, which passes them to IFoldFailListener.
    /// </summary>
    public void ReplaceFoldFail(Vector2 newFoldingPoint, HashSet<Vector2Int> newFoldedTiles, FoldDirection newDirection) => ReplaceComponent(
        L.FoldFail, new FoldFailComponent { FoldingPoint = newFoldingPoint, FoldedTiles = newFoldedTiles, Direction = newDirection });

    public bool isGameCanvas { get => HasComponent(L.GameCanvas); set => this.SetFlag<GameCanvasComponent>(L.GameCanvas, value); }

    public HintComponent hint => (HintComponent)GetComponent(L.Hint);
    public bool hasHint => HasComponent(L.Hint);
    /// <summary>
    /// Maps a shape colour index to that shape's cells. The dictionary is stored by reference, so
    /// later edits to it change the hint without any component call.
    /// </summary>
    public void AddHint(Dictionary<int, HashSet<Vector2Int>> newValue) => AddComponent(L.Hint, new HintComponent { Value = newValue });

    public bool isLevelComplete { get => HasComponent(L.LevelComplete); set => this.SetFlag<LevelCompleteComponent>(L.LevelComplete, value); }

    public bool isLevelFailed { get => HasComponent(L.LevelFailed); set => this.SetFlag<LevelFailedComponent>(L.LevelFailed, value); }

    public LevelShapeComponent levelShape => (LevelShapeComponent)GetComponent(L.LevelShape);
    /// <summary>
    /// Add throws on a second LevelShape, so remove the first one before setting new tiles. The set
    /// is kept by reference, so changing it afterwards fires no component change.
    /// </summary>
    public void AddLevelShape(HashSet<Vector2Int> newTiles) => AddComponent(L.LevelShape, new LevelShapeComponent { Tiles = newTiles });
    public void RemoveLevelShape() => RemoveComponent(L.LevelShape);

    public LevelStepsComponent levelSteps => (LevelStepsComponent)GetComponent(L.LevelSteps);
    /// <summary>
    /// Only the stack reference is swapped. Pushing onto the stored stack later does not count as a
    /// replace.
    /// </summary>
    public void ReplaceLevelSteps(Stack<LevelStep> newValue) => ReplaceComponent(L.LevelSteps, new LevelStepsComponent { Value = newValue });

    public bool isMainMenu { get => HasComponent(L.MainMenu); set => this.SetFlag<MainMenuComponent>(L.MainMenu, value); }

    public bool isPause { get => HasComponent(L.Pause); set => this.SetFlag<PauseComponent>(L.Pause, value); }

    public bool isSelectedShape { get => HasComponent(L.SelectedShape); set => this.SetFlag<SelectedShapeComponent>(L.SelectedShape, value); }

    public ShapeComponent shape => (ShapeComponent)GetComponent(L.Shape);
    public bool hasShape => HasComponent(L.Shape);
    /// <summary>
    /// AddShape is for the first tiles and throws if a Shape already exists. ReplaceShape handles
    /// every later change.
    /// </summary>
    public void AddShape(HashSet<Vector2Int> newTiles) => AddComponent(L.Shape, new ShapeComponent { Tiles = newTiles });
    public void ReplaceShape(HashSet<Vector2Int> newTiles) => ReplaceComponent(L.Shape, new ShapeComponent { Tiles = newTiles });

    public ShapeColorComponent shapeColor => (ShapeColorComponent)GetComponent(L.ShapeColor);
    public bool hasShapeColor => HasComponent(L.ShapeColor);
    public void AddShapeColor(int newValue) => AddComponent(L.ShapeColor, new ShapeColorComponent { Value = newValue });

    public bool isShapeComplete { get => HasComponent(L.ShapeComplete); set => this.SetFlag<ShapeCompleteComponent>(L.ShapeComplete, value); }

    public bool isShowHint { get => HasComponent(L.ShowHint); set => this.SetFlag<ShowHintComponent>(L.ShowHint, value); }

    public bool isTutorial { get => HasComponent(L.Tutorial); set => this.SetFlag<TutorialComponent>(L.Tutorial, value); }

    public TutorialStepComponent tutorialStep => (TutorialStepComponent)GetComponent(L.TutorialStep);
    /// <summary>
    /// Level and Step are stored in one component, so a single call updates both.
    /// </summary>
    public void ReplaceTutorialStep(int newLevel, int newStep) =>
        ReplaceComponent(L.TutorialStep, new TutorialStepComponent { Level = newLevel, Step = newStep });

    public UndoCountComponent undoCount => (UndoCountComponent)GetComponent(L.UndoCount);
    public void ReplaceUndoCount(int newValue) => ReplaceComponent(L.UndoCount, new UndoCountComponent { Value = newValue });

    public UnfoldComponent unfold => (UnfoldComponent)GetComponent(L.Unfold);
    public bool hasUnfold => HasComponent(L.Unfold);
    /// <summary>
    /// This is Add, not Replace: a second AddUnfold before RemoveUnfold throws, so each entity can
    /// have at most one pending Unfold.
    /// </summary>
    public void AddUnfold(Vector2 newFoldingPoint, FoldDirection newDirection, HashSet<Vector2Int> newTiles) => AddComponent(L.Unfold,
        new UnfoldComponent { FoldingPoint = newFoldingPoint, Direction = newDirection, Tiles = newTiles });
    public void RemoveUnfold() => RemoveComponent(L.Unfold);

    public UnfoldedComponent unfolded => (UnfoldedComponent)GetComponent(L.Unfolded);
    public bool hasUnfolded => HasComponent(L.Unfolded);
    public void ReplaceUnfolded(FoldDirection newDirection, Vector2 newFoldingPoint) =>
        ReplaceComponent(L.Unfolded, new UnfoldedComponent { Direction = newDirection, FoldingPoint = newFoldingPoint });

    public ViewComponent view => (ViewComponent)GetComponent(L.View);
    public bool hasView => HasComponent(L.View);
    /// <summary>
    /// Holds the Unity-side view object. AddView throws if the entity already has one.
    /// </summary>
    public void AddView(UnityView newValue) => AddComponent(L.View, new ViewComponent { Value = newValue });
}

/// <summary>Members of the [Unique] components.</summary>
public sealed partial class GameContext : Context<GameEntity>
{
    /// <summary>
    /// Sizes each entity for all 45 indices and supplies the factory that creates GameEntity
    /// instances.
    /// </summary>
    public GameContext() : base(L.TotalComponents, () => new GameEntity()) { }

    /// <summary>
    /// True when the Unique lookup finds an entity with CloseAllPopups. The setter delegates to
    /// SetUniqueFlag, and its lambda sets the flag on the entity the helper supplies.
    /// </summary>
    public bool isCloseAllPopups
    {
        get => this.Unique(GameMatcher.CloseAllPopups) != null;
        set => this.SetUniqueFlag(GameMatcher.CloseAllPopups, value, e => e.isCloseAllPopups = true);
    }

    public GameEntity currentLevelEntity => this.Unique(GameMatcher.CurrentLevel);
    /// <summary>
    /// Dereferences the entity directly, so it throws NullReferenceException when no entity has
    /// CurrentLevel. Test hasCurrentLevel first.
    /// </summary>
    public CurrentLevelComponent currentLevel => currentLevelEntity.currentLevel;
    public bool hasCurrentLevel => currentLevelEntity != null;
    /// <summary>
    /// The lambda receives the entity the helper chooses and calls the entity-level
    /// ReplaceCurrentLevel on it.
    /// </summary>
    public void ReplaceCurrentLevel(int newValue) => this.ReplaceUnique(GameMatcher.CurrentLevel, e => e.ReplaceCurrentLevel(newValue));

    public GameEntity gameCanvasEntity => this.Unique(GameMatcher.GameCanvas);

    public bool isLevelComplete
    {
        get => this.Unique(GameMatcher.LevelComplete) != null;
        set => this.SetUniqueFlag(GameMatcher.LevelComplete, value, e => e.isLevelComplete = true);
    }

    public bool isLevelFailed
    {
        get => this.Unique(GameMatcher.LevelFailed) != null;
        set => this.SetUniqueFlag(GameMatcher.LevelFailed, value, e => e.isLevelFailed = true);
    }

    public GameEntity levelShapeEntity => this.Unique(GameMatcher.LevelShape);
    /// <summary>
    /// Throws NullReferenceException when no entity has LevelShape, as currentLevel does.
    /// </summary>
    public LevelShapeComponent levelShape => levelShapeEntity.levelShape;
    public bool hasLevelShape => levelShapeEntity != null;

    /// <summary>
    /// Runs the Unique lookup on every call and throws when no LevelSteps entity exists.
    /// </summary>
    public LevelStepsComponent levelSteps => this.Unique(GameMatcher.LevelSteps).levelSteps;
    public bool hasLevelSteps => this.Unique(GameMatcher.LevelSteps) != null;
    public void ReplaceLevelSteps(Stack<LevelStep> newValue) => this.ReplaceUnique(GameMatcher.LevelSteps, e => e.ReplaceLevelSteps(newValue));

    public GameEntity mainMenuEntity => this.Unique(GameMatcher.MainMenu);
    /// <summary>
    /// Read-only here, so the main-menu flag must be set on the entity itself.
    /// </summary>
    public bool isMainMenu => mainMenuEntity != null;

    public bool isPause { get => this.Unique(GameMatcher.Pause) != null; set => this.SetUniqueFlag(GameMatcher.Pause, value, e => e.isPause = true); }

    public GameEntity selectedShapeEntity => this.Unique(GameMatcher.SelectedShape);
    /// <summary>
    /// Also read-only, so the selected flag is set on a shape entity. This property only reports
    /// whether one exists.
    /// </summary>
    public bool isSelectedShape => selectedShapeEntity != null;

    public GameEntity tutorialEntity => this.Unique(GameMatcher.Tutorial);
    /// <summary>
    /// Unlike isMainMenu, this flag can be set from the context.
    /// </summary>
    public bool isTutorial { get => tutorialEntity != null; set => this.SetUniqueFlag(GameMatcher.Tutorial, value, e => e.isTutorial = true); }

    public GameEntity tutorialStepEntity => this.Unique(GameMatcher.TutorialStep);
    public TutorialStepComponent tutorialStep => tutorialStepEntity.tutorialStep;
    public bool hasTutorialStep => tutorialStepEntity != null;
    public void ReplaceTutorialStep(int newLevel, int newStep) =>
        this.ReplaceUnique(GameMatcher.TutorialStep, e => e.ReplaceTutorialStep(newLevel, newStep));
    /// <summary>
    /// Destroys the whole entity holding TutorialStep, not just the component. It throws
    /// NullReferenceException when no such entity exists.
    /// </summary>
    public void RemoveTutorialStep() => tutorialStepEntity.Destroy();

    public UndoCountComponent undoCount => this.Unique(GameMatcher.UndoCount).undoCount;
    public bool hasUndoCount => this.Unique(GameMatcher.UndoCount) != null;
    /// <summary>
    /// Returns the entity the helper yields, whereas ReplaceUndoCount returns nothing.
    /// </summary>
    public GameEntity SetUndoCount(int newValue) => this.SetUnique(GameMatcher.UndoCount, e => e.ReplaceUndoCount(newValue));
    public void ReplaceUndoCount(int newValue) => this.ReplaceUnique(GameMatcher.UndoCount, e => e.ReplaceUndoCount(newValue));
}

public sealed class GameMatcher
{
    /// <summary>
    /// Combines the matchers below. For example, AllOf(Shape, SelectedShape) matches only entities
    /// that have both components.
    /// </summary>
    public static IAllOfMatcher<GameEntity> AllOf(params IMatcher<GameEntity>[] matchers) => Matcher<GameEntity>.AllOf(matchers);
    public static IAnyOfMatcher<GameEntity> AnyOf(params IMatcher<GameEntity>[] matchers) => Matcher<GameEntity>.AnyOf(matchers);

    /// <summary>
    /// Each matcher is built once when the type initialises and is then reused. Each one matches
    /// entities that have its single component index.
    /// </summary>
    public static IMatcher<GameEntity> Asset { get; } = Matcher<GameEntity>.AllOf(L.Asset);
    public static IMatcher<GameEntity> CloseAllPopups { get; } = Matcher<GameEntity>.AllOf(L.CloseAllPopups);
    public static IMatcher<GameEntity> CurrentLevel { get; } = Matcher<GameEntity>.AllOf(L.CurrentLevel);
    public static IMatcher<GameEntity> Destroyed { get; } = Matcher<GameEntity>.AllOf(L.Destroyed);
    public static IMatcher<GameEntity> Fold { get; } = Matcher<GameEntity>.AllOf(L.Fold);
    public static IMatcher<GameEntity> GameCanvas { get; } = Matcher<GameEntity>.AllOf(L.GameCanvas);
    public static IMatcher<GameEntity> Hint { get; } = Matcher<GameEntity>.AllOf(L.Hint);
    public static IMatcher<GameEntity> LevelComplete { get; } = Matcher<GameEntity>.AllOf(L.LevelComplete);
    public static IMatcher<GameEntity> LevelFailed { get; } = Matcher<GameEntity>.AllOf(L.LevelFailed);
    public static IMatcher<GameEntity> LevelShape { get; } = Matcher<GameEntity>.AllOf(L.LevelShape);
    public static IMatcher<GameEntity> LevelSteps { get; } = Matcher<GameEntity>.AllOf(L.LevelSteps);
    public static IMatcher<GameEntity> MainMenu { get; } = Matcher<GameEntity>.AllOf(L.MainMenu);
    public static IMatcher<GameEntity> Pause { get; } = Matcher<GameEntity>.AllOf(L.Pause);
    public static IMatcher<GameEntity> SelectedShape { get; } = Matcher<GameEntity>.AllOf(L.SelectedShape);
    public static IMatcher<GameEntity> Shape { get; } = Matcher<GameEntity>.AllOf(L.Shape);
    public static IMatcher<GameEntity> ShapeComplete { get; } = Matcher<GameEntity>.AllOf(L.ShapeComplete);
    public static IMatcher<GameEntity> ShowHint { get; } = Matcher<GameEntity>.AllOf(L.ShowHint);
    public static IMatcher<GameEntity> Tutorial { get; } = Matcher<GameEntity>.AllOf(L.Tutorial);
    public static IMatcher<GameEntity> TutorialStep { get; } = Matcher<GameEntity>.AllOf(L.TutorialStep);
    public static IMatcher<GameEntity> UndoCount { get; } = Matcher<GameEntity>.AllOf(L.UndoCount);
    public static IMatcher<GameEntity> Unfold { get; } = Matcher<GameEntity>.AllOf(L.Unfold);
}
