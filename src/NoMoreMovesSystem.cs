/*
 * Reacts to the unique LevelFailed flag being added in the game context and opens one view from
 * the "NoMoreMoves" prefab under the game canvas for each batch collected.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Shows the "no more moves" message when the level is flagged failed.
/// </summary>
public sealed class NoMoreMovesSystem : ReactiveSystem<GameEntity>
{
    private readonly Contexts _contexts;

    public NoMoreMovesSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.LevelFailed);
    }

    protected override bool Filter(GameEntity entity)
    {
        // Skips an entity whose flag was unset again between collection and execution, so a
        // failure cleared in the same frame opens nothing.
        return entity.isLevelFailed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        _contexts.game.CreateGameCanvasView("NoMoreMoves");
    }
}
