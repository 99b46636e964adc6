using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A set of triangle cells for the generator. Cells are kept local, starting at x 0 or 1 and y 0;
/// Position moves them onto the level. Only an even Position.x + Position.y keeps every triangle's
/// orientation, so the level places shapes only there.
/// </summary>
public class Shape
{
    private HashSet<Vector2Int> _cells;

    public Vector2Int Position { get; set; }

    public IEnumerable<Vector2Int> Cells => _cells.Select(cell => cell + Position);

    public RectInt Bounds
    {
        get
        {
            var cells = Cells.ToArray();
            int minX = cells.Min(c => c.x), minY = cells.Min(c => c.y);
            return new RectInt(minX, minY, cells.Max(c => c.x) - minX + 1, cells.Max(c => c.y) - minY + 1);
        }
    }

    public Vector2 CenterOfMass => Cells.Average();

    public Shape(Vector2Int[] startPositions)
    {
        _cells = new HashSet<Vector2Int>(startPositions);
        Normalize();
    }

    public Shape(Shape shape)
    {
        _cells = new HashSet<Vector2Int>(shape._cells);
        Position = shape.Position;
    }

    /// <summary>
    /// Turns the shape by steps of 60° counterclockwise about the lattice vertex (0, 0.5). Up cells
    /// become down cells and back: (x, y) goes to ((x - 3y + 2 - d) / 2, (x + y + d) / 2), d = 1 for a
    /// down cell (odd x + y), which maps the triangle centroids exactly.
    /// </summary>
    public void Rotate(int steps)
    {
        for (var i = 0; i < steps % 6; i++)
        {
            _cells = new HashSet<Vector2Int>(_cells.Select(c =>
            {
                var d = (c.x + c.y) & 1;
                return new Vector2Int((c.x - 3 * c.y + 2 - d) / 2, (c.x + c.y + d) / 2);
            }));
        }

        Normalize();
    }

    /// <summary>
    /// Adds the mirror image as FoldShapeSystem does, when the direction is allowed at the hinge and
    /// the image does not land on the shape itself.
    /// </summary>
    public void Fold(FoldDirection direction)
    {
        if (TryFold(direction, _cells, out HashSet<Vector2Int> folded) && !folded.Overlaps(_cells))
        {
            _cells.UnionWith(folded);
            Normalize();
        }
    }

    /// <summary>
    /// How many times in a row the shape can fold each way and stay on free level cells. Counted
    /// lazily, so folds the caller makes for earlier directions are taken into account.
    /// </summary>
    public IEnumerable<KeyValuePair<FoldDirection, int>> GetFoldableDirections(Level level)
    {
        foreach (var direction in (FoldDirection[])System.Enum.GetValues(typeof(FoldDirection)))
        {
            var cells = new HashSet<Vector2Int>(_cells);
            var count = 0;
            while (TryFold(direction, cells, out HashSet<Vector2Int> folded) && !folded.Overlaps(cells)
                   && folded.All(c => level.IsFree(c + Position, this)))
            {
                cells.UnionWith(folded);
                count++;
            }

            yield return new KeyValuePair<FoldDirection, int>(direction, count);
        }
    }

    /// <summary>
    /// Moves the cells to start at y 0 and x 0 (1 when needed for an even shift); Position takes the
    /// shift, so the cells stay where they are on the level.
    /// </summary>
    private void Normalize()
    {
        var min = new Vector2Int(_cells.Min(c => c.x), _cells.Min(c => c.y));
        min.x -= (min.x + min.y) & 1;
        _cells = new HashSet<Vector2Int>(_cells.Select(c => c - min));
        Position += min;
    }

    /// <summary>
    /// FoldShapeSystem.TryFold's mirror: returns IsAllowed at the extreme cell.
    /// </summary>
    private static bool TryFold(FoldDirection foldDirection, HashSet<Vector2Int> points, out HashSet<Vector2Int> foldedPoints)
    {
        Vector2Int nearestPoint;
        Vector2Int foldDirectionVector = Vector2Int.zero;
        foldedPoints = new HashSet<Vector2Int>();
        switch (foldDirection)
        {
            case FoldDirection.LowerLeft:
            case FoldDirection.Down:
                foldDirectionVector = new Vector2Int(0, -1);
                break;
            case FoldDirection.UpperLeft:
                foldDirectionVector = new Vector2Int(-1, 0);
                break;
            case FoldDirection.Up:
                foldDirectionVector = new Vector2Int(0, 1);
                break;
        }

        if (foldDirection == FoldDirection.Up || foldDirection == FoldDirection.Down)
        {
            int extremeY = foldDirection == FoldDirection.Up ? points.Max(pos => pos.y) : points.Min(pos => pos.y);
            // The hinge faces the fold when the extreme row has such a cell; otherwise IsAllowed fails.
            nearestPoint = points.Where(pos => pos.y == extremeY)
                .OrderBy(pos => pos.IsUpside() == (foldDirection == FoldDirection.Up)).First();
            foreach (Vector2Int pos in points)
            {
                foldedPoints.Add(new Vector2Int(pos.x, nearestPoint.y * 2 - pos.y + foldDirectionVector.y));
            }

            return foldDirection.IsAllowed(nearestPoint);
        }

        var isRisingAxis = foldDirection == FoldDirection.UpperRight || foldDirection == FoldDirection.LowerLeft;
        if (isRisingAxis)
        {
            nearestPoint = foldDirection == FoldDirection.UpperRight
                ? points.OrderByDescending(pos => pos.x).ThenByDescending(pos => pos.y).First()
                : points.OrderBy(pos => pos.x).ThenBy(pos => pos.y).First();
        }
        else
        {
            nearestPoint = foldDirection == FoldDirection.UpperLeft
                ? points.OrderBy(pos => pos.x).ThenByDescending(pos => pos.y).First()
                : points.OrderByDescending(pos => pos.x).ThenBy(pos => pos.y).First();
        }

        var sign = isRisingAxis ? 1 : -1;
        foreach (Vector2Int pos in points)
        {
            var deltaX = nearestPoint.x + foldDirectionVector.x + sign * (nearestPoint.y + foldDirectionVector.y) - sign * pos.y - pos.x;
            var halfDeltaX = Mathf.CeilToInt(deltaX / 2f);
            var deltaXAdjust = 1 - Mathf.Abs(deltaX) % 2;
            foldedPoints.Add(new Vector2Int(pos.x + deltaX + halfDeltaX + deltaXAdjust, pos.y + sign * halfDeltaX));
        }

        return foldDirection.IsAllowed(nearestPoint);
    }
}
