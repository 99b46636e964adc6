/*
 * Generates a four-shape level on an 8 by 8 grid from three basic shapes under a fixed random
 * seed. It then checks that the cells do not overlap, stay inside the grid and match the occupied
 * grid entries, and that each shape is one piece joined along triangle edges.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratorTests
{
    [Fact]
    public void GeneratedLevelPlacesEveryShapeWithoutOverlapOnTheGrid()
    {
        // A fixed seed makes the generated layout the same on every run.
        Random.InitState(7);
        var basicShapes = new[]
        {
            new BasicShape(1f, 1, new[] { new Vector2Int(0, 0) }),
            new BasicShape(1f, 2, new[] { new Vector2Int(0, 0), new Vector2Int(1, 0) }),
            new BasicShape(1f, 1, new[] { new Vector2Int(0, 0), new Vector2Int(1, 0), new Vector2Int(2, 0) })
        };
        var level = new Generator(new Vector2Int(8, 8)).GenerateLevel(new ShapeProvider(basicShapes).GetShapes(4));
        var shapes = level.Shapes.ToList();
        var cells = shapes.SelectMany(s => s.Cells).ToList();
        Assert.Equal(4, shapes.Count);
        Assert.Equal(cells.Count, cells.Distinct().Count());
        Assert.All(cells, c => Assert.True(c.x >= 0 && c.y >= 0 && c.x < 8 && c.y < 8));
        // Grid entries of zero or more mark occupied cells, so their count must equal the number
        // of shape cells.
        Assert.Equal(cells.Count, level.Grid.Cast<int>().Count(i => i >= 0));
        foreach (var shape in shapes)
        {
            // An even offset keeps each triangle's orientation; folds and turns keep cells edge to edge.
            Assert.Equal(0, (shape.Position.x + shape.Position.y) % 2);
            var own = new HashSet<Vector2Int>(shape.Cells);
            var reached = new HashSet<Vector2Int> { own.First() };
            var queue = new Queue<Vector2Int>(reached);
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();
                // Breadth-first search over the shape's cells. A cell with even x + y meets its
                // third neighbour at y - 1, an odd one at y + 1; for example (2, 2) links to (3,
                // 2), (1, 2) and (2, 1).
                var up = (c.x + c.y) % 2 == 0;
                foreach (var n in new[] { new Vector2Int(c.x + 1, c.y), new Vector2Int(c.x - 1, c.y), new Vector2Int(c.x, up ? c.y - 1 : c.y + 1) })
                    if (own.Contains(n) && reached.Add(n))
                        queue.Enqueue(n);
            }
            // Reaching every cell from the first proves the shape is a single edge-connected
            // piece.
            Assert.Equal(own.Count, reached.Count);
        }
    }
}
