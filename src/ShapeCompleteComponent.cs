/*
 * Flag for a completed shape; adding it raises an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Self)]
public sealed class ShapeCompleteComponent : IComponent { }
