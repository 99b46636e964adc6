/*
 * Whenever a Shape component is added, re-checks every shape entity that is not destroyed and sets
 * ShapeComplete when no fold direction can move it. Execute first snapshots all live shapes into a
 * shared buffer. TryFold then uses that buffer to reject any fold whose target tile is already
 * held by a shape. A fold also needs each target to lie inside the level shape. The buffer must be
 * filled before TryFold runs, or the occupancy checks read stale data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public sealed class CompleteShapeSystem : ReactiveSystem<GameEntity>
{
    readonly Contexts _contexts;
    private readonly IGroup<GameEntity> _shapeEntities;
    /// <summary>
    /// Snapshot of live shapes, refilled at the start of each Execute and read by TryFold for
    /// occupancy tests.
    /// </summary>
    private readonly List<GameEntity> _shapeEntityBuffer = new List<GameEntity>();
    /// <summary>
    /// Every FoldDirection value, read once and tried in enum order.
    /// </summary>
    private readonly FoldDirection[] _directions;

    public CompleteShapeSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
        _shapeEntities = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Shape)
            .NoneOf(GameMatcher.Destroyed));
        _directions = (FoldDirection[]) Enum.GetValues(typeof(FoldDirection));
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        // The Entitas collector uses the default Added event, so only adding a Shape component
        // triggers a pass.
        return context.CreateCollector(GameMatcher.Shape);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasShape;
    }

    /// <summary>
    /// Re-evaluates every live shape, not just the collected ones, since one shape's tiles can
    /// block another's folds.
    /// </summary>
    protected override void Execute(List<GameEntity> entities)
    {
        _shapeEntities.GetEntities(_shapeEntityBuffer);
        foreach (var entity in _shapeEntities)
        {
            var isComplete = true;

            foreach (var foldDirection in _directions)
            {
                // The first direction that can fold ends the search and marks the shape
                // incomplete.
                if (TryFold(foldDirection, entity.shape.Tiles))
                {
                    isComplete = false;
                    break;
                }
            }

            entity.isShapeComplete = isComplete;
        }
    }

    private bool TryFold(FoldDirection foldDirection, HashSet<Vector2Int> points)
    {
        var direction = Vector2Int.zero;
        // Directions without a case keep a zero offset.
        switch (foldDirection)
        {
            case FoldDirection.LowerLeft:
                direction = new Vector2Int(0, -1);
                break;
            case FoldDirection.UpperLeft:
                direction = new Vector2Int(-1, 0);
                break;
            case FoldDirection.Up:
                direction = new Vector2Int(0, 1);
                break;
            case FoldDirection.Down:
                direction = new Vector2Int(0, -1);
                break;
        }

        if (foldDirection == FoldDirection.Up || foldDirection == FoldDirection.Down)
        {
            // Up pivots on the topmost row, Down on the bottommost.
            var extremeY = foldDirection == FoldDirection.Up ? points.Max(pos => pos.y) : points.Min(pos => pos.y);
            var extremePoints = points.Where(pos => pos.y == extremeY).ToArray();

            // With several tiles in that row, Up takes a tile that is not upside and Down takes an
            // upside one.
            var pivotPos = extremePoints.Length > 1
                ? extremePoints.First(pos => foldDirection == FoldDirection.Up ? !pos.IsUpside() : pos.IsUpside())
                : extremePoints.First();

            if (!foldDirection.IsAllowed(pivotPos))
                return false;

            foreach (var pos in points)
            {
                // Mirrors across the pivot row and shifts by the offset: Up with pivot y 3 sends y
                // 2 to 6 - 2 + 1 = 5.
                var tile = new Vector2Int(pos.x, pivotPos.y * 2 - pos.y + direction.y);
                // The shape's own tiles are in the buffer too, so a target overlapping itself
                // fails.
                if (!_contexts.game.levelShape.Tiles.Contains(tile) ||
                    _shapeEntityBuffer.Any(e => e.shape.Tiles.Contains(tile)))
                    return false;
            }
        }
        else
        {
            // UpperRight and LowerLeft use sign +1; the other two use -1.
            var isRisingAxis = foldDirection == FoldDirection.UpperRight || foldDirection == FoldDirection.LowerLeft;

            Vector2Int pivotPos;
            if (isRisingAxis)
            {
                // UpperRight pivots on the rightmost tile, highest on ties; LowerLeft on the
                // leftmost, lowest on ties.
                pivotPos = foldDirection == FoldDirection.UpperRight
                    ? points.OrderByDescending(pos => pos.x).ThenByDescending(pos => pos.y).First()
                    : points.OrderBy(pos => pos.x).ThenBy(pos => pos.y).First();
            }
            else
            {
                // UpperLeft pivots on the leftmost tile, highest on ties; the remaining direction
                // on the rightmost, lowest on ties.
                pivotPos = foldDirection == FoldDirection.UpperLeft
                    ? points.OrderBy(pos => pos.x).ThenByDescending(pos => pos.y).First()
                    : points.OrderByDescending(pos => pos.x).ThenBy(pos => pos.y).First();
            }

            if (!foldDirection.IsAllowed(pivotPos))
                return false;

            foreach (var pos in points)
            {
                var sign = isRisingAxis ? 1 : -1;
                // For LowerLeft with pivot (2,1) and tile (0,0): length 2, halfLength 1,
                // lengthAdjust 1, target (4,1).
                var length = pivotPos.x + direction.x + sign * (pivotPos.y + direction.y) - sign * pos.y - pos.x;
                var halfLength = Math.Ceiling(length / 2f);
                // The adjustment is 1 for even lengths and 0 for odd ones: length 3 gives
                // halfLength 2, adjust 0, so x moves by 5.
                var lengthAdjust = 1 - Math.Abs(length) % 2;
                var nextPosX = pos.x + length + halfLength + lengthAdjust;
                var nextPosY = pos.y + sign * halfLength;
                var tile = new Vector2Int((int) nextPosX, (int) nextPosY);
                if (!_contexts.game.levelShape.Tiles.Contains(tile) ||
                    _shapeEntityBuffer.Any(e => e.shape.Tiles.Contains(tile)))
                    return false;
            }
        }

        // Reached only when every tile's target passed both checks.
        return true;
    }
}
