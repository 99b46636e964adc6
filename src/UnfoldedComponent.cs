/*
 * Records an unfold that was applied: its direction and folding point.
 */
using Entitas;
using UnityEngine;

public sealed class UnfoldedComponent : IComponent
{
    public FoldDirection Direction;
    public Vector2 FoldingPoint;
}
