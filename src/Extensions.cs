/*
 * Vector helpers that average grid positions into a float centroid and truncate a float vector
 * back to integer grid coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    public static Vector2 Average(this IEnumerable<Vector2Int> positions)
    {
        Vector2 average = Vector2.zero;
        int cnt = 0;
        foreach (Vector2Int pos in positions)
        {
            average += pos;
            cnt++;
        }

        // Empty input throws rather than dividing by a zero count.
        if (cnt == 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        average /= cnt;
        return average;
    }
    
    public static Vector2Int ToVector2Int(this Vector2 pos)
    {
        // The casts truncate toward zero, so (-0.5, 1.7) becomes (0, 1), not (-1, 1).
        return new Vector2Int((int)pos.x, (int)pos.y);
    }
}
