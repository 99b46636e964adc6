/*
 * Defines the callbacks that objects implement to react to game-state changes, the methods that
 * register them on entities, and the systems that deliver them. Each Add…Listener stores a
 * listener under its own listener index from GameComponentsLookup. GameEventSystems pairs a
 * component index with that listener index, an EventTarget and an EventType, plus a lambda that
 * unpacks the component into the listener's arguments. With Self, the listener is registered on
 * the entity that changed; with Any, it can sit on any entity. Flag components have no fields, so
 * their lambdas ignore the component argument.
 */
using System.Collections.Generic;
using UnityEngine;
using static Entitas.CodeGeneration.Attributes.EventTarget;
using static Entitas.CodeGeneration.Attributes.EventType;
using L = GameComponentsLookup;

// Entitas generated event code for the game context: listener interfaces, Add…Listener and the
// event systems. Events whose listeners nobody implements (Pause) are left out.

public interface IAnyCloseAllPopupsListener { void OnAnyCloseAllPopups(GameEntity entity); }
/// <summary>
/// Data-carrying events pass the component's field values along with the entity, so listeners need
/// not read the component back.
/// </summary>
public interface IAnyCurrentLevelListener { void OnAnyCurrentLevel(GameEntity entity, int value); }
public interface IDestroyedListener { void OnDestroyed(GameEntity entity); }
public interface IFoldFailListener
{
    /// <summary>
    /// Receives the three fields that ReplaceFoldFail stores. The tile set is the same reference
    /// that was stored, not a copy.
    /// </summary>
    void OnFoldFail(GameEntity entity, Vector2 foldingPoint, HashSet<Vector2Int> foldedTiles, FoldDirection direction);
}
public interface IAnyLevelCompleteListener { void OnAnyLevelComplete(GameEntity entity); }
public interface ILevelShapeListener { void OnLevelShape(GameEntity entity, HashSet<Vector2Int> tiles); }
public interface IAnyLevelStepsListener { void OnAnyLevelSteps(GameEntity entity, Stack<LevelStep> value); }
public interface ISelectedShapeListener { void OnSelectedShape(GameEntity entity); }
/// <summary>
/// Removal counterpart of ISelectedShapeListener. Both are Self events on the SelectedShape flag.
/// </summary>
public interface ISelectedShapeRemovedListener { void OnSelectedShapeRemoved(GameEntity entity); }
public interface IShapeListener { void OnShape(GameEntity entity, HashSet<Vector2Int> tiles); }
public interface IShapeColorListener { void OnShapeColor(GameEntity entity, int value); }
public interface IShapeCompleteListener { void OnShapeComplete(GameEntity entity); }
public interface IShowHintListener { void OnShowHint(GameEntity entity); }
/// <summary>
/// This interface and the next are the Any added and Any removed events on ShowHint.
/// IShowHintListener is its Self added event.
/// </summary>
public interface IAnyShowHintListener { void OnAnyShowHint(GameEntity entity); }
public interface IAnyShowHintRemovedListener { void OnAnyShowHintRemoved(GameEntity entity); }
public interface IAnyTutorialListener { void OnAnyTutorial(GameEntity entity); }
public interface IAnyTutorialRemovedListener { void OnAnyTutorialRemoved(GameEntity entity); }
/// <summary>
/// Passes both tutorial numbers from one component.
/// </summary>
public interface IAnyTutorialStepListener { void OnAnyTutorialStep(GameEntity entity, int level, int step); }
public interface IAnyUndoCountListener { void OnAnyUndoCount(GameEntity entity, int value); }

public sealed partial class GameEntity
{
    /// <summary>
    /// Each registration uses the listener index rather than the component index, so listeners
    /// never occupy the slot of the component they watch.
    /// </summary>
    public void AddAnyCloseAllPopupsListener(IAnyCloseAllPopupsListener value) => this.AddListener(L.AnyCloseAllPopupsListener, value);
    public void AddAnyCurrentLevelListener(IAnyCurrentLevelListener value) => this.AddListener(L.AnyCurrentLevelListener, value);
    public void AddDestroyedListener(IDestroyedListener value) => this.AddListener(L.DestroyedListener, value);
    public void AddFoldFailListener(IFoldFailListener value) => this.AddListener(L.FoldFailListener, value);
    public void AddAnyLevelCompleteListener(IAnyLevelCompleteListener value) => this.AddListener(L.AnyLevelCompleteListener, value);
    public void AddLevelShapeListener(ILevelShapeListener value) => this.AddListener(L.LevelShapeListener, value);
    public void AddAnyLevelStepsListener(IAnyLevelStepsListener value) => this.AddListener(L.AnyLevelStepsListener, value);
    public void AddSelectedShapeListener(ISelectedShapeListener value) => this.AddListener(L.SelectedShapeListener, value);
    public void AddSelectedShapeRemovedListener(ISelectedShapeRemovedListener value) => this.AddListener(L.SelectedShapeRemovedListener, value);
    public void AddShapeListener(IShapeListener value) => this.AddListener(L.ShapeListener, value);
    public void AddShapeColorListener(IShapeColorListener value) => this.AddListener(L.ShapeColorListener, value);
    public void AddShapeCompleteListener(IShapeCompleteListener value) => this.AddListener(L.ShapeCompleteListener, value);
    public void AddShowHintListener(IShowHintListener value) => this.AddListener(L.ShowHintListener, value);
    public void AddAnyShowHintListener(IAnyShowHintListener value) => this.AddListener(L.AnyShowHintListener, value);
    public void AddAnyShowHintRemovedListener(IAnyShowHintRemovedListener value) => this.AddListener(L.AnyShowHintRemovedListener, value);
    public void AddAnyTutorialListener(IAnyTutorialListener value) => this.AddListener(L.AnyTutorialListener, value);
    public void AddAnyTutorialRemovedListener(IAnyTutorialRemovedListener value) => this.AddListener(L.AnyTutorialRemovedListener, value);
    public void AddAnyTutorialStepListener(IAnyTutorialStepListener value) => this.AddListener(L.AnyTutorialStepListener, value);
    public void AddAnyUndoCountListener(IAnyUndoCountListener value) => this.AddListener(L.AnyUndoCountListener, value);
}

public sealed class GameEventSystems : EventSystemsFeature<GameEntity>
{
    /// <summary>
    /// Binds to the game context from the Contexts object. Each Event call below links one kind of
    /// component change to one listener interface.
    /// </summary>
    public GameEventSystems(Contexts contexts) : base(contexts.game)
    {
        // priority 0
        Event<CloseAllPopupsComponent, IAnyCloseAllPopupsListener>(L.CloseAllPopups, L.AnyCloseAllPopupsListener, Any, Added,
            (l, e, _) => l.OnAnyCloseAllPopups(e));
        // Any + Added: listeners registered on any entity hear about an entity gaining
        // CurrentLevel and receive its Value.
        Event<CurrentLevelComponent, IAnyCurrentLevelListener>(L.CurrentLevel, L.AnyCurrentLevelListener, Any, Added,
            (l, e, c) => l.OnAnyCurrentLevel(e, c.Value));
        // Self, so only listeners added to the entity that received FoldFail are called.
        Event<FoldFailComponent, IFoldFailListener>(L.FoldFail, L.FoldFailListener, Self, Added,
            (l, e, c) => l.OnFoldFail(e, c.FoldingPoint, c.FoldedTiles, c.Direction));
        Event<LevelCompleteComponent, IAnyLevelCompleteListener>(L.LevelComplete, L.AnyLevelCompleteListener, Any, Added,
            (l, e, _) => l.OnAnyLevelComplete(e));
        Event<LevelShapeComponent, ILevelShapeListener>(L.LevelShape, L.LevelShapeListener, Self, Added, (l, e, c) => l.OnLevelShape(e, c.Tiles));
        Event<LevelStepsComponent, IAnyLevelStepsListener>(L.LevelSteps, L.AnyLevelStepsListener, Any, Added,
            (l, e, c) => l.OnAnyLevelSteps(e, c.Value));
        Event<SelectedShapeComponent, ISelectedShapeListener>(L.SelectedShape, L.SelectedShapeListener, Self, Added,
            (l, e, _) => l.OnSelectedShape(e));
        // Same component index as the previous call but with EventType Removed, so losing the
        // SelectedShape flag reaches ISelectedShapeRemovedListener on that entity.
        Event<SelectedShapeComponent, ISelectedShapeRemovedListener>(L.SelectedShape, L.SelectedShapeRemovedListener, Self, Removed,
            (l, e, _) => l.OnSelectedShapeRemoved(e));
        Event<ShapeComponent, IShapeListener>(L.Shape, L.ShapeListener, Self, Added, (l, e, c) => l.OnShape(e, c.Tiles));
        Event<ShapeColorComponent, IShapeColorListener>(L.ShapeColor, L.ShapeColorListener, Self, Added, (l, e, c) => l.OnShapeColor(e, c.Value));
        Event<ShapeCompleteComponent, IShapeCompleteListener>(L.ShapeComplete, L.ShapeCompleteListener, Self, Added,
            (l, e, _) => l.OnShapeComplete(e));
        // ShowHint has three registrations: Self added, Any added and Any removed, each with its
        // own listener index.
        Event<ShowHintComponent, IShowHintListener>(L.ShowHint, L.ShowHintListener, Self, Added, (l, e, _) => l.OnShowHint(e));
        Event<ShowHintComponent, IAnyShowHintListener>(L.ShowHint, L.AnyShowHintListener, Any, Added, (l, e, _) => l.OnAnyShowHint(e));
        Event<ShowHintComponent, IAnyShowHintRemovedListener>(L.ShowHint, L.AnyShowHintRemovedListener, Any, Removed,
            (l, e, _) => l.OnAnyShowHintRemoved(e));
        Event<UndoCountComponent, IAnyUndoCountListener>(L.UndoCount, L.AnyUndoCountListener, Any, Added, (l, e, c) => l.OnAnyUndoCount(e, c.Value));
        // priority 1, 2, 3, 4
        Event<TutorialComponent, IAnyTutorialRemovedListener>(L.Tutorial, L.AnyTutorialRemovedListener, Any, Removed,
            (l, e, _) => l.OnAnyTutorialRemoved(e));
        // Listed after the Removed event for Tutorial, in the order given by the priority comment
        // above.
        Event<TutorialComponent, IAnyTutorialListener>(L.Tutorial, L.AnyTutorialListener, Any, Added, (l, e, _) => l.OnAnyTutorial(e));
        Event<TutorialStepComponent, IAnyTutorialStepListener>(L.TutorialStep, L.AnyTutorialStepListener, Any, Added,
            (l, e, c) => l.OnAnyTutorialStep(e, c.Level, c.Step));
        // Destroyed comes last of all. As a Self event, only listeners on the destroyed entity
        // itself receive it.
        Event<DestroyedComponent, IDestroyedListener>(L.Destroyed, L.DestroyedListener, Self, Added, (l, e, _) => l.OnDestroyed(e));
    }
}
