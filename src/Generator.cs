/*
 * Builds a level by trying every ordering of the given shapes. For each ordering it places the
 * shapes one by one at the free scan position with the lowest distance score, and it keeps the
 * level whose GetScore is lowest. The fields hold state shared by the recursive permutation walk,
 * so GenerateLevel must set them before the walk starts. The winning level then has each shape
 * folded as far as GetFoldableDirections allows, and its grid is updated before it is returned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Generator
{
    private Shape[] _levelShapes;
    private Level _currentLevel;

    /// <summary>
    /// Every cell inside the bounds, in row-major order. GenerateLevel rebuilds this array and each
    /// ordering's placement pass reuses it.
    /// </summary>
    private Vector2Int[] _scanPositions;
    private Vector2Int _levelBounds;

    public Generator(Vector2Int levelBounds)
    {
        _levelBounds = levelBounds;
    }

    public Level GenerateLevel(Shape[] levelShapes)
    {
        _levelShapes = levelShapes;
        _currentLevel = null;

        List<Vector2Int> scanPositions = new List<Vector2Int>();
        for (int y = 0; y < _levelBounds.y; y++)
        {
            for (int x = 0; x < _levelBounds.x; x++)
            {
                scanPositions.Add(new Vector2Int(x, y));
            }
        }

        _scanPositions = scanPositions.ToArray();

        var originalList = new List<byte>();
        for (byte i = 0; i < levelShapes.Length; i++)
        {
            originalList.Add(i);
        }

        var levelOrder = originalList.ToArray();

        // With n shapes this yields n! candidate levels; for example, 4 shapes give 24 calls to
        // GenerateLevelFromShapes.
        GenerateForAllPermutations(levelOrder);

        foreach (var shape in _currentLevel.Shapes)
        {
            // Each key/value pair is folded key times value, one Fold call per step, in the order
            // GetFoldableDirections returns them.
            foreach (var foldableDirectionAxis in shape.GetFoldableDirections(_currentLevel))
            {
                for (var i = 0; i < foldableDirectionAxis.Value; i++)
                {
                    shape.Fold(foldableDirectionAxis.Key);
                    Debug.Log(foldableDirectionAxis.Key);
                }
            }
        }

        Debug.Log(_currentLevel.Bounds);
        // The grid is refreshed only after all folds, so it reflects the final shape states.
        _currentLevel.UpdateGrid();
        return _currentLevel;
    }

    public void GenerateForAllPermutations(byte[] list)
    {
        // m is the last index; the recursion stops when k reaches it, at which point the array
        // holds one complete ordering.
        int n = list.Length - 1;
        GetPer(list, 0, n);
    }

    private void GetPer(byte[] list, int k, int m)
    {
        // If we have iterated through the full list
        if (k == m)
        {
            var level = GenerateLevelFromShapes(list);
            // A strict less-than keeps the first ordering found among equal scores.
            if (_currentLevel == null || level.GetScore() < _currentLevel.GetScore())
            {
                _currentLevel = level;
            }
        }

        else
        {
            // Recursively go through all combinations
            // by swapping the positions in the array
            for (int i = k; i <= m; i++)
            {
                // The element is swapped into slot k, the suffix is permuted recursively, and then
                // the swap is undone so the array is back in the order the loop expects for the
                // next i.
                Swap(ref list[k], ref list[i]);
                GetPer(list, k + 1, m);
                Swap(ref list[k], ref list[i]);
            }
        }
    }

    private static void Swap(ref byte a, ref byte b)
    {
        // When i equals k, both refs point at one element, and an XOR swap on a single location
        // would zero it; the early return avoids that case and also any equal pair.
        if (a == b)
        {
            return;
        }

        a ^= b;
        b ^= a;
        a ^= b;
    }

    private Level GenerateLevelFromShapes(byte[] order)
    {
        var level = new Level(_levelBounds);
        for (var index = 0; index < order.Length; index++)
        {
            var levelShapeIndex = order[index];
            var shape = new Shape(_levelShapes[levelShapeIndex]);
            float bestDistance = float.MaxValue;
            Vector2Int? bestPositionCandidate = null;
            foreach (var scanPos in _scanPositions)
            {
                shape.Position = scanPos;

                if (level.Overlaps(shape))
                {
                    continue;
                }

                // shapeCenter (center of mass plus half the bounds, using integer division) is
                // used only for the out-of-bounds penalty below, while the distance itself uses
                // CenterOfMass.
                Vector2 shapeCenter = shape.CenterOfMass + new Vector2Int(shape.Bounds.width / 2, shape.Bounds.height / 2);
                float distance = (level.CenterOfMass - shape.CenterOfMass).sqrMagnitude;
                // The penalty scales with the overshoot; for example, a shapeCenter.x of 12
                // against a level Bounds.x of 10 doubles the squared distance.
                if (shapeCenter.x > level.Bounds.x)
                {
                    distance *= (shapeCenter.x - level.Bounds.x);
                }

                if (shapeCenter.y > level.Bounds.y)
                {
                    distance *= (shapeCenter.y - level.Bounds.y);
                }

                // Ties keep the earlier scan position, meaning the lowest row and then the lowest
                // column.
                if (distance >= bestDistance)
                {
                    continue;
                }

                bestDistance = distance;
                bestPositionCandidate = scanPos;
            }

            // A shape with no free position is skipped, but index still advances, so AddShape gets
            // the shape's slot in the ordering rather than a count of placed shapes.
            if (bestPositionCandidate.HasValue)
            {
                shape.Position = bestPositionCandidate.Value;
                level.AddShape(index, shape);
            }
        }

        return level;
    }
}
