using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One fold done in a level, kept on the undo stack so it can be unfolded again.
/// </summary>
public class LevelStep
{
    public GameEntity ShapeEntity { get; }
    public FoldDirection Direction { get; }
    public Vector2 FoldingPoint { get; }
    public HashSet<Vector2Int> Tiles { get; }

    public LevelStep(GameEntity shapeEntity, FoldDirection direction, Vector2 foldingPoint, HashSet<Vector2Int> tiles)
    {
        ShapeEntity = shapeEntity;
        Direction = direction;
        FoldingPoint = foldingPoint;
        Tiles = tiles;
    }
}
