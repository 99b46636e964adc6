using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Marks an entity to be destroyed at cleanup. The self event lets its view go first.
/// </summary>
[Game, Event(EventTarget.Self)]
public sealed class DestroyedComponent : IComponent { }
