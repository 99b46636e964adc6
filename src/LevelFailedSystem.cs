/*
 * Recomputes the level-failed flag whenever any entity gains or loses ShapeComplete. The flag is
 * set only when the level is not complete and every non-destroyed shape is complete; otherwise it
 * is cleared.
 */
using System.Collections.Generic;
using Entitas;

public sealed class LevelFailedSystem : ReactiveSystem<GameEntity>
{
	private readonly Contexts _contexts;
	private readonly IGroup<GameEntity> _shapes;

	public LevelFailedSystem(Contexts contexts) : base(contexts.game)
	{
		_contexts = contexts;
		_shapes = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Shape).NoneOf(GameMatcher.Destroyed));
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
	{
		return context.CreateCollector(GameMatcher.ShapeComplete.AddedOrRemoved());
	}

	protected override bool Filter(GameEntity entity)
	{
		return true;
	}

	protected override void Execute(List<GameEntity> entities)
	{
		// Completion overrides failure.
		if (_contexts.game.isLevelComplete)
		{
			_contexts.game.isLevelFailed = false;
			return;
		}

		// With no shapes the loop is skipped and the level counts as failed.
		foreach (GameEntity shapeEntity in _shapes)
		{
			if (!shapeEntity.isShapeComplete)
			{
				_contexts.game.isLevelFailed = false;
				return;
			}
		}

		_contexts.game.isLevelFailed = true;
	}
}
