/*
 * Unique game-context flag for tutorial mode; its addition and removal raise any-listener events.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Unique, Event(EventTarget.Any, EventType.Added, 2), Event(EventTarget.Any, EventType.Removed, 1)]
public sealed class TutorialComponent : IComponent {
}
