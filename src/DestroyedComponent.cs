using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Marks an entity to be destroyed at cleanup. The self event runs after the frame's other events,
/// so its view hears them before it goes.
/// </summary>
[Game, Event(EventTarget.Self, EventType.Added, 4)]
public sealed class DestroyedComponent : IComponent { }
