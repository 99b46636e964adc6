using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A generated layout: shapes placed on a board of Bounds cells, (0, 0) to Bounds - 1.
/// </summary>
public class Level
{
    private readonly SortedDictionary<int, Shape> _shapes = new SortedDictionary<int, Shape>();

    public Vector2Int Bounds { get; }

    public IEnumerable<Shape> Shapes => _shapes.Values;

    /// <summary>
    /// Filled by UpdateGrid: the index of the shape on each cell, -1 where there is none.
    /// </summary>
    public int[,] Grid { get; private set; }

    public Vector2 CenterOfMass => _shapes.Count == 0 ? (Vector2)Bounds * 0.5f : _shapes.Values.SelectMany(s => s.Cells).Average();

    public Level(Vector2Int bounds)
    {
        Bounds = bounds;
    }

    /// <summary>
    /// True when the shape leaves the board, covers another shape, or sits at an odd offset, which
    /// would flip every triangle.
    /// </summary>
    public bool Overlaps(Shape shape)
    {
        return (shape.Position.x + shape.Position.y) % 2 != 0 || shape.Cells.Any(c => !IsFree(c, shape));
    }

    public bool IsFree(Vector2Int cell, Shape shape)
    {
        return cell.x >= 0 && cell.y >= 0 && cell.x < Bounds.x && cell.y < Bounds.y
               && !_shapes.Values.Any(s => s != shape && s.Cells.Contains(cell));
    }

    public void AddShape(int index, Shape shape)
    {
        _shapes[index] = shape;
    }

    /// <summary>
    /// Every placed shape outweighs any board area, then a smaller box around all cells wins.
    /// </summary>
    public int GetScore()
    {
        if (_shapes.Count == 0)
        {
            return 0;
        }

        var cells = _shapes.Values.SelectMany(s => s.Cells).ToArray();
        var area = (cells.Max(c => c.x) - cells.Min(c => c.x) + 1) * (cells.Max(c => c.y) - cells.Min(c => c.y) + 1);
        return area - (Bounds.x * Bounds.y + 1) * _shapes.Count;
    }

    public void UpdateGrid()
    {
        Grid = new int[Bounds.x, Bounds.y];
        for (var x = 0; x < Bounds.x; x++)
        {
            for (var y = 0; y < Bounds.y; y++)
            {
                Grid[x, y] = -1;
            }
        }

        foreach (var pair in _shapes)
        {
            foreach (var cell in pair.Value.Cells)
            {
                Grid[cell.x, cell.y] = pair.Key;
            }
        }
    }
}
