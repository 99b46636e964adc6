/*
 * Unique game-context tutorial position, a level and a fold step, announced to any-listeners when
 * set.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, Unique, Event(EventTarget.Any, EventType.Added, 3)]
public sealed class TutorialStepComponent : IComponent {
	public int Level;
	public int Step;
}
