/*
 * Integer colour index of a shape; changes raise an event on the same entity.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Event(EventTarget.Self)]
public sealed class ShapeColorComponent : IComponent
{
    public int Value;
}
