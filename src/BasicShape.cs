/*
 * Holds a shape's weight, fold limit and start tile positions in get-only properties set once by
 * the constructor.
 */
using UnityEngine;

public class BasicShape
{
    public int MaxFolds { get; }
    public Vector2Int[] StartPositions { get; }
    public float Weight { get; }

    public BasicShape(float weight, int maxFolds, Vector2Int[] startPositions)
    {
        MaxFolds = maxFolds;
        Weight = weight;
        StartPositions = startPositions;
    }
}
