/*
 * Describes an unfold request or step: folding point, direction and the tiles involved.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public sealed class UnfoldComponent : IComponent
{
    public Vector2 FoldingPoint;
    public FoldDirection Direction;
    public HashSet<Vector2Int> Tiles;
}
