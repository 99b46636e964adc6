/*
 * Reverses a fold when a shape gains Unfold. Unless the level is complete, it strips the unfold
 * tiles from the shape and swaps Folded for Unfolded, which carries the unfold direction and
 * folding point. Unfold is removed in every case.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class UnfoldShapeSystem : ReactiveSystem<GameEntity>
{
	private readonly Contexts _contexts;
	private readonly IGroup<GameEntity> _shapeEntities;
	private readonly List<GameEntity> _shapeEntityBuffer = new List<GameEntity>();

	public UnfoldShapeSystem(Contexts contexts) : base(contexts.game)
	{
		_contexts = contexts;
		_shapeEntities = _contexts.game.GetGroup(GameMatcher.Shape);
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
	{
		return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Shape, GameMatcher.Unfold));
	}

	protected override bool Filter(GameEntity entity)
	{
		return entity.hasShape && entity.hasUnfold;
	}

	protected override void Execute(List<GameEntity> entities)
	{
		_shapeEntities.GetEntities(_shapeEntityBuffer);

		foreach (GameEntity entity in entities)
		{
			if (!_contexts.game.isLevelComplete)
			{
				// Unfold tiles not present in the shape are ignored by Remove, and the shape's
				// tiles come from a set, so each one is removed once.
				var remainingTiles = new List<Vector2Int>(entity.shape.Tiles);
				foreach (Vector2Int unfoldTile in entity.unfold.Tiles)
				{
					remainingTiles.Remove(unfoldTile);
				}

				if (entity.hasFolded)
				{
					entity.RemoveFolded();
				}

				entity.ReplaceUnfolded(entity.unfold.Direction, entity.unfold.FoldingPoint);
				// A new set is assigned so the previous shape component's tiles are left
				// untouched.
				entity.ReplaceShape(new HashSet<Vector2Int>(remainingTiles));
			}

			entity.RemoveUnfold();
		}
	}
}
