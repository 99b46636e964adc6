/*
 * The set of grid tiles a shape occupies; changes raise an event on the same entity.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Event(EventTarget.Self)]
public sealed class ShapeComponent : IComponent
{
    public HashSet<Vector2Int> Tiles;
}
