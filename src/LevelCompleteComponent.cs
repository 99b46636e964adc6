using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique flag set when the shapes cover the whole board.
/// </summary>
[Game, Unique, Event(EventTarget.Any)]
public sealed class LevelCompleteComponent : IComponent { }
