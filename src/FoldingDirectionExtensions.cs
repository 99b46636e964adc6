/*
 * Geometry helpers for a triangular grid with six fold directions spaced 60 degrees apart. A
 * tile's orientation comes from the parity of x plus y. That parity decides which three directions
 * a fold may take from a point. Directions convert to angles, unit vectors and integer grid steps.
 * A drag delta can be mapped to a direction, or to a neighbouring direction when the first choice
 * is not allowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FoldingDirectionExtensions
{
    /// <summary>
    /// Even x+y counts as upside; negative coordinates still work, since an odd sum gives 1 or -1
    /// and never 0.
    /// </summary>
    public static bool IsUpside(this Vector2Int pos)
    {
        return (pos.x + pos.y) % 2 == 0;
    }
    
    public static bool IsUpside(this int x, int y)
    {
        return (x + y) % 2 == 0;
    }
    
    /// <summary>
    /// Degrees clockwise from up, in 60-degree steps; IsAllowed and Opposite rely on the same
    /// six-step ring.
    /// </summary>
    public static float ToAngle360(this FoldDirection direction)
    {
        switch (direction)
        {
            case FoldDirection.Up:
                return 0f;
            case FoldDirection.UpperRight:
                return 60f;
            case FoldDirection.LowerRight:
                return 120f;
            case FoldDirection.Down:
                return 180f;
            case FoldDirection.LowerLeft:
                return 240f;
            case FoldDirection.UpperLeft:
                return 300f;
            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }
    
    /// <summary>
    /// Unit vectors matching ToAngle360, for example UpperRight at 60 degrees is (sin 60, cos 60),
    /// which is about (0.866, 0.5).
    /// </summary>
    public static Vector2 ToVector2(this FoldDirection direction)
    {
        switch (direction)
        {
            case FoldDirection.Up:
                return Vector2.up;
            case FoldDirection.UpperRight:
                return new Vector2(Mathf.Sqrt(3) / 2f, 0.5f);
            case FoldDirection.LowerRight:
                return new Vector2(Mathf.Sqrt(3) / 2f, -0.5f);
            case FoldDirection.Down:
                return Vector2.down;
            case FoldDirection.LowerLeft:
                return new Vector2(-Mathf.Sqrt(3) / 2f, -0.5f);
            case FoldDirection.UpperLeft:
                return new Vector2(-Mathf.Sqrt(3) / 2f, 0.5f);
            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }

    /// <summary>
    /// Adding three steps modulo six reaches the opposite direction only if the values run 0 to 5
    /// in the same clockwise order as the angle table; for example UpperRight (1) gives LowerLeft
    /// (4).
    /// </summary>
    public static FoldDirection Opposite(this FoldDirection direction)
    {
        return (FoldDirection)(((int)direction + 3) % 6);
    }
    
    /// <summary>
    /// Integer grid steps: the diagonals change both x and y by one, while Up and Down change only
    /// y.
    /// </summary>
    public static Vector2Int ToVector2Int(this FoldDirection direction)
    {
        switch (direction)
        {
            case FoldDirection.Up:
                return new Vector2Int(0, 1);
            case FoldDirection.UpperRight:
                return new Vector2Int(1, 1);
            case FoldDirection.LowerRight:
                return new Vector2Int(1, -1);
            case FoldDirection.Down:
                return new Vector2Int(0, -1);
            case FoldDirection.LowerLeft:
                return new Vector2Int(-1, -1);
            case FoldDirection.UpperLeft:
                return new Vector2Int(-1, 1);
            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }
    
    /// <summary>
    /// Directions a fold may take from a point whose x+y is odd.
    /// </summary>
    private static readonly HashSet<FoldDirection> _downDirections = new HashSet<FoldDirection>()
    {
        FoldDirection.Up,
        FoldDirection.LowerRight,
        FoldDirection.LowerLeft
    };
    
    /// <summary>
    /// Directions a fold may take from a point whose x+y is even; this set is the exact opposite of
    /// the odd set.
    /// </summary>
    private static readonly HashSet<FoldDirection> _upDirections = new HashSet<FoldDirection>()
    {
        FoldDirection.Down,
        FoldDirection.UpperLeft,
        FoldDirection.UpperRight
    };

    /// <summary>
    /// Example: the point (2,3) has an odd sum, so Up, LowerRight and LowerLeft are allowed and
    /// Down is not.
    /// </summary>
    public static bool IsAllowed(this FoldDirection direction, Vector2Int foldingPoint)
    {
        return foldingPoint.IsUpside() 
            ? _upDirections.Contains(direction) 
            : _downDirections.Contains(direction);
    }

    /// <summary>
    /// Returns one of the two ring neighbours of the given direction, chosen by delta.x, so a
    /// direction that IsAllowed rejects can be swapped for an adjacent one. The 0.5 thresholds
    /// apply to the raw x, which is not normalized here. Example: Up with x = -0.2 gives UpperLeft;
    /// UpperRight with x = 0.3 gives Up.
    /// </summary>
    public static FoldDirection GetAlternativeFoldDirection(this FoldDirection direction, Vector2 delta)
    {
        switch (direction)
        {
            case FoldDirection.Up:
                if (delta.x > 0)
                    return FoldDirection.UpperRight;
                
                return FoldDirection.UpperLeft;
            
            case FoldDirection.UpperRight:
                if (System.Math.Abs(delta.x) > 0.5F)
                    return FoldDirection.LowerRight;
                
                return FoldDirection.Up;
            
            case FoldDirection.LowerRight:
                if (System.Math.Abs(delta.x) < 0.5F)
                    return FoldDirection.Down;

                return FoldDirection.UpperRight;
            
            case FoldDirection.Down:
                if (delta.x < 0)
                    return FoldDirection.LowerLeft;
                
                return FoldDirection.LowerRight;
            
            case FoldDirection.LowerLeft:
                if (System.Math.Abs(delta.x) > 0.5F)
                    return FoldDirection.UpperLeft;

                return FoldDirection.Down;
            
            case FoldDirection.UpperLeft:
                if (System.Math.Abs(delta.x) < 0.5F)
                    return FoldDirection.Up;

                return FoldDirection.LowerLeft;
        
            default:
                throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }
    }
    
    /// <summary>
    /// Picks the quadrant from the signs of delta, then uses the normalized x to choose between the
    /// vertical direction and the diagonal. A normalized x below 0.5 means the delta lies within 30
    /// degrees of vertical. Example: (0.3, 1) normalizes to x ≈ 0.29, giving Up; (1, 1) gives about
    /// 0.71, giving UpperRight. A zero delta matches none of the first three tests, has an absolute
    /// x of 0, and so returns Down.
    /// </summary>
    public static FoldDirection ToDirection(this Vector2 delta)
    {
        var absX = Mathf.Abs(delta.normalized.x);

        if (delta.x >= 0 && delta.y > 0)
            return absX < 0.5 ? FoldDirection.Up : FoldDirection.UpperRight;
        if (delta.x < 0 && delta.y >= 0)
            return absX < 0.5 ? FoldDirection.Up : FoldDirection.UpperLeft;
        if (delta.x < 0 && delta.y <= 0)
            return absX < 0.5 ? FoldDirection.Down : FoldDirection.LowerLeft;
        
        return absX < 0.5 ? FoldDirection.Down : FoldDirection.LowerRight;
    }
}
