/*
 * Generates puzzle shapes. For each shape it picks a basic shape by weight, rotates it randomly
 * and applies a random number of folds. After any shape is generated with zero folds, every later
 * shape in the same batch needs at least one fold. Fold directions are chosen from the shape's
 * current bounds, and folding stops early once both dimensions exceed the threshold.
 */
using System.Linq;
using UnityEngine;

public class ShapeProvider
{
    private readonly BasicShape[] _basicShapes;
    private readonly FoldDirection[] _foldDirections;
    private readonly Vector2Int _thresholdSize = new Vector2Int(4, 4);
    /// <summary>
    /// Lower bound for random fold counts; it is reset to 0 at the start of each GetShapes call.
    /// </summary>
    private int _minFolds;

    public ShapeProvider(BasicShape[] basicShapes)
    {
        _basicShapes = basicShapes;
        _foldDirections = (FoldDirection[]) FoldDirection.GetValues(typeof(FoldDirection));
    }

    public Shape[] GetShapes(int amount)
    {
        _minFolds = 0;
        Shape[] shapes = new Shape[amount];

        var weights = _basicShapes.Select(x => x.Weight).ToArray();
        
        for (int shapeIdx = 0; shapeIdx < amount; shapeIdx++)
        {
            var basicShape = _basicShapes[ArrayExtensions.GetRandomWeightedIndex(weights)];
            var shape = new Shape(basicShape.StartPositions);
            
            // Random.Range with integers excludes the upper bound, so the rotation argument is 0
            // to 4.
            shape.Rotate(Random.Range(0, 5));
            // The upper bound is inclusive here, thanks to the +1: MaxFolds 3 with _minFolds 1
            // yields 1, 2 or 3.
            var foldCount = Random.Range(_minFolds, basicShape.MaxFolds + 1);

            if (foldCount == 0)
            {
                //this is the only shape without any folding. Users have to fold at least one more shape.
                _minFolds = 1;
            }
            
            for (int foldIdx = 0; foldIdx < foldCount; foldIdx++)
            {
                var foldDirection = GetFoldDirection(shape);

                // A null direction means the shape is already larger than the threshold in both
                // dimensions, so the remaining folds are skipped.
                if (foldDirection == null)
                    break;
                
                shape.Fold(foldDirection.Value);
            }
            
            shapes[shapeIdx] = shape;
        }

        return shapes;
    }

    /// <summary>
    /// Folding continues while either dimension is at most 4. When only the width exceeds 4, just
    /// Up or Down is offered. Examples: bounds 6x3 give Up or Down, 3x3 gives any of the six
    /// directions, and 5x5 gives null.
    /// </summary>
    private FoldDirection? GetFoldDirection(Shape shape)
    {
        if (shape.Bounds.width <= _thresholdSize.x || shape.Bounds.height <= _thresholdSize.y)
        {
            if (shape.Bounds.width > _thresholdSize.x)
            {
                return Random.Range(0, 2) == 0 ? FoldDirection.Up : FoldDirection.Down;
            }

            return _foldDirections[Random.Range(0, _foldDirections.Length)];
        }

        return null;
    }
}
