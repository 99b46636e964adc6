/*
 * Resolves fold requests on shape entities. When a shape gains a Fold while the level shape
 * exists, TryFold mirrors the shape's tiles in the requested direction. If that direction is
 * allowed and every mirrored tile stays inside the level shape and off all shape tiles, FoldShape
 * merges the tiles in and records a LevelStep. Otherwise the alternative direction is tried the
 * same way. If both fail and the first direction was allowed, FoldFail records the failed attempt.
 * Every processed entity loses its Fold.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

public class FoldShapeSystem : ReactiveSystem<GameEntity>
{
	private readonly Contexts _contexts;
	private readonly IGroup<GameEntity> _shapeEntities;
	/// <summary>
	/// Snapshot of all shape entities that TryFold scans for occupied tiles; it is refilled at the
	/// start of each Execute.
	/// </summary>
	private readonly List<GameEntity> _shapeEntityBuffer = new List<GameEntity>();

	private struct FoldResult
	{
		/// <summary>
		/// A fold succeeds only when the nearest point permits the direction and no mirrored tile
		/// is blocked; IsAllowed alone decides whether a failed fold is recorded.
		/// </summary>
		public bool CanFold => IsAllowed && !IsOverlapping;

		public bool IsAllowed { get; }

		public bool IsOverlapping { get; }

		public FoldResult(bool isAllowed, bool isOverlapping)
		{
			IsAllowed = isAllowed;
			IsOverlapping = isOverlapping;
		}
	}

	public FoldShapeSystem(Contexts contexts) : base(contexts.game)
	{
		_contexts = contexts;
		_shapeEntities = _contexts.game.GetGroup(GameMatcher.Shape);
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
	{
		return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Shape, GameMatcher.Fold));
	}

	protected override bool Filter(GameEntity entity)
	{
		return entity.hasShape && entity.hasFold && _contexts.game.hasLevelShape;
	}

	protected override void Execute(List<GameEntity> entities)
	{
		// The folding entity is itself in this buffer, so a mirrored tile that lands on its own
		// tiles also counts as overlap.
		_shapeEntities.GetEntities(_shapeEntityBuffer);
		
		foreach (GameEntity entity in entities)
		{
			// Finished levels or shapes skip folding but still fall through to the Fold removal
			// below.
			if (!_contexts.game.isLevelComplete && !entity.isShapeComplete)
			{
				var foldDirection = entity.fold.Value.ToDirection();
				FoldResult foldResult = TryFold(foldDirection, entity.shape.Tiles, out HashSet<Vector2Int> foldedTiles);

				if (foldResult.CanFold)
				{
					FoldShape(entity, foldedTiles, foldDirection);
					entity.RemoveFold();
					continue;
				}

				var alternativeFoldDirection = foldDirection.GetAlternativeFoldDirection(entity.fold.Value);
				FoldResult alternativeFoldResult = TryFold(alternativeFoldDirection, entity.shape.Tiles, out HashSet<Vector2Int> alternativeFoldedTiles);

				if (alternativeFoldResult.CanFold)
				{
					FoldShape(entity, alternativeFoldedTiles, alternativeFoldDirection);
					entity.RemoveFold();
					continue;
				}

				// Do fail fold
				if (foldResult.IsAllowed)
				{
					FoldFail(entity, foldedTiles, foldDirection);
				}
			}

			entity.RemoveFold();
		}
	}

	private void FoldFail(GameEntity shapeEntity, HashSet<Vector2Int> foldedTiles, FoldDirection foldDirection)
	{
		// Drops any pending Unfold so the same entity does not carry both requests.
		if (shapeEntity.hasUnfold)
		{
			shapeEntity.RemoveUnfold();
		}

		Vector2 shapeCenter = shapeEntity.shape.Tiles.Average();
		Vector2 foldedCenter = foldedTiles.Average();
		// The pivot is the midpoint of the two tile-set centres, e.g. centres (1,0) and (1,2) give
		// (1,1), scaled by the configured multiplier.
		Vector2 foldingPoint = (shapeCenter + foldedCenter) * 0.5f * _contexts.config.game.TrianglePositionMultiplier;
		
		shapeEntity.ReplaceFoldFail(foldingPoint, foldedTiles, foldDirection);
	}

	private void FoldShape(GameEntity shapeEntity, HashSet<Vector2Int> foldedTiles, FoldDirection foldDirection)
	{
		if (shapeEntity.hasUnfold)
		{
			shapeEntity.RemoveUnfold();
		}

		// Copies the tiles so the existing component set is not mutated before ReplaceShape, and
		// the centre is taken before the folded tiles are merged in.
		var shapeTiles = new HashSet<Vector2Int>(shapeEntity.shape.Tiles);
		Vector2 shapeCenter = shapeTiles.Average();
		Vector2 foldedCenter = foldedTiles.Average();
		Vector2 foldingPoint = (shapeCenter + foldedCenter) * 0.5f * _contexts.config.game.TrianglePositionMultiplier;
		foreach (Vector2Int foldedTile in foldedTiles)
		{
			shapeTiles.Add(foldedTile);
		}

		shapeEntity.ReplaceShape(shapeTiles);

		_contexts.game.levelSteps.Value.Push(new LevelStep(shapeEntity, foldDirection, foldingPoint, foldedTiles));
		// Replacing the component with the same stack after the push raises a change event for the
		// new step.
		_contexts.game.ReplaceLevelSteps(_contexts.game.levelSteps.Value);
		
		shapeEntity.ReplaceFolded(foldingPoint, foldDirection);
	}

	private FoldResult TryFold(FoldDirection foldDirection, HashSet<Vector2Int> points, out HashSet<Vector2Int> foldedPoints)
	{
		Vector2Int nearestPoint;
		var overlap = false;

		Vector2Int foldDirectionVector = Vector2Int.zero;
		foldedPoints = new HashSet<Vector2Int>();
		
		switch (foldDirection)
		{
			case FoldDirection.LowerLeft:
				foldDirectionVector = new Vector2Int(0, -1);
				break;
			case FoldDirection.UpperLeft:
				foldDirectionVector = new Vector2Int(-1, 0);
				break;
			case FoldDirection.Up:
				foldDirectionVector = new Vector2Int(0, 1);
				break;
			case FoldDirection.Down:
				foldDirectionVector = new Vector2Int(0, -1);
				break;
		}

		if (foldDirection == FoldDirection.Up || foldDirection == FoldDirection.Down)
		{
			// For vertical folds the pivot row is the topmost (Up) or bottommost (Down) row.
			int extremeY = foldDirection == FoldDirection.Up
				? points.Max(pos => pos.y)
				: points.Min(pos => pos.y);
			Vector2Int[] extremePoints = points.Where(pos => pos.y == extremeY).ToArray();
			if (extremePoints.Length > 1)
			{
				// Among several tiles in that row, Up takes the first one that is not upside and
				// Down the first one that is.
				nearestPoint = extremePoints.First(pos => foldDirection == FoldDirection.Up
					? !pos.IsUpside()
					: pos.IsUpside());
			}
			else
			{
				nearestPoint = extremePoints.First();
			}

			var isAllowed = foldDirection.IsAllowed(nearestPoint);

			foreach (Vector2Int pos in points)
			{
				// Mirrors across the pivot row, e.g. Up with pivot y 2 and offset 1 maps y 0 to 5
				// and y 2 to 3.
				var tile = new Vector2Int(pos.x, nearestPoint.y * 2 - pos.y + foldDirectionVector.y);
				foldedPoints.Add(tile);
				
				// A tile is blocked when it lies outside the level shape or on any shape's tiles;
				// all tiles are still mirrored so foldedPoints is complete.
				if (!_contexts.game.levelShape.Tiles.Contains(tile)
				    || _shapeEntityBuffer.Any(e => e.shape.Tiles.Contains(tile)))
				{
					overlap = true;
				}
			}

			return new FoldResult(isAllowed, overlap);
		}

		// Diagonal folds mirror along a skewed axis, so sign flips the y contribution between the
		// two diagonal families.
		var isRisingAxis = foldDirection == FoldDirection.UpperRight || foldDirection == FoldDirection.LowerLeft;

		if (isRisingAxis)
		{
			// The pivot is the extreme tile along x, with ties broken on y toward the fold side.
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

		var allowed = foldDirection.IsAllowed(nearestPoint);

		foreach (Vector2Int pos in points)
		{
			var sign = isRisingAxis ? 1 : -1;

			// Signed x distance to the skewed mirror line, e.g. LowerLeft with pivot (0,0) and
			// tile (1,0) gives 0 + 0 + (0 - 1) - 0 - 1 = -2, and tile (0,0) gives -1.
			var deltaX = nearestPoint.x + foldDirectionVector.x + sign * (nearestPoint.y + foldDirectionVector.y) -
			             sign * pos.y - pos.x;
			// The odd/even adjustment keeps mirrored triangles on the correct orientation. For
			// example, deltaX=3 gives half 2 and adjust 0, and deltaX=2 gives half 1 and adjust 1.
			var halfDeltaX = Mathf.CeilToInt(deltaX / 2f);
			var deltaXAdjust = 1 - Mathf.Abs(deltaX) % 2;
			// Continuing the example, deltaX -2 gives half -1 and adjust 1, so x = 1 - 2 - 1 + 1 =
			// -1, and tile (1,0) lands on (-1,-1).
			var x = pos.x + deltaX + halfDeltaX + deltaXAdjust;

			// The y shift is half the x distance, with its sign set by the axis family; here y = 0
			// + (-1) = -1.
			var deltaY = sign * halfDeltaX;
			var y = pos.y + deltaY;
			
			var tile = new Vector2Int(x, y);
			foldedPoints.Add(tile);

			if (!_contexts.game.levelShape.Tiles.Contains(tile)
			    || _shapeEntityBuffer.Any(e => e.shape.Tiles.Contains(tile)))
			{
				overlap = true;
			}
		}

		return new FoldResult(allowed, overlap);
	}
}
