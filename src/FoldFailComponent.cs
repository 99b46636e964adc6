/*
 * Describes a fold that failed, with its point, direction and affected tiles; adding it raises an
 * event on the same entity.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;
using EventType = Entitas.CodeGeneration.Attributes.EventType;

[Event(EventTarget.Self, EventType.Added)]
public sealed class FoldFailComponent : IComponent
{
    public Vector2 FoldingPoint;

    public HashSet<Vector2Int> FoldedTiles;

    public FoldDirection Direction;
}
