/*
 * Records a fold that was applied to an entity: where it happened and in which direction.
 */
using Entitas;
using UnityEngine;

public sealed class FoldedComponent : IComponent
{
    public Vector2 FoldingPoint;

    public FoldDirection Direction;
}
