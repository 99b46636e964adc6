/*
 * Unique flag for the selected shape, raising events on its own entity when added or removed.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Unique]
[Event(EventTarget.Self)]
[Event(EventTarget.Self, EventType.Removed)]
public sealed class SelectedShapeComponent : IComponent
{
    
}
