/*
 * Gives input entities typed access to two components, addressed by indices 0 and 1: a StartLevel
 * request carrying a level number and a restart flag, and an Undo flag. It also provides one
 * matcher for each component.
 */
using Entitas;
using L = InputComponentsLookup;

// Entitas generated code for the input context, by hand in a compact form: the members that the game calls.

public static class InputComponentsLookup
{
    public const int StartLevel = 0, Undo = 1;
    public const int TotalComponents = 2;
}

public sealed partial class InputEntity : Entity
{
    public StartLevelComponent startLevel => (StartLevelComponent)GetComponent(L.StartLevel);
    public bool hasStartLevel => HasComponent(L.StartLevel);
    /// <summary>
    /// Uses Add, so a second StartLevel on the same entity throws while the first is still present.
    /// </summary>
    public void AddStartLevel(int newValue, bool newIsRestart) =>
        AddComponent(L.StartLevel, new StartLevelComponent { Value = newValue, IsRestart = newIsRestart });

    public bool isUndo { get => HasComponent(L.Undo); set => this.SetFlag<UndoComponent>(L.Undo, value); }
}

public sealed partial class InputContext : Context<InputEntity>
{
    public InputContext() : base(L.TotalComponents, () => new InputEntity()) { }
}

public sealed class InputMatcher
{
    public static IMatcher<InputEntity> StartLevel { get; } = Matcher<InputEntity>.AllOf(L.StartLevel);
    public static IMatcher<InputEntity> Undo { get; } = Matcher<InputEntity>.AllOf(L.Undo);
}
