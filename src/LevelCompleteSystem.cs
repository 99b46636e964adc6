/*
 * Each time a shape component is added or replaced, this rebuilds the union of all non-destroyed
 * shapes' tiles from the group and tests it against the board. The collected entities themselves
 * are never read. The unique complete flag makes the completion work run once per level.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using UnityEngine;

/// <summary>
/// Completes the level once the live shapes cover every board tile, and opens the level complete
/// popup, or after the last level the all levels complete popup.
/// </summary>
public sealed class LevelCompleteSystem : ReactiveSystem<GameEntity>
{
    private readonly Contexts _contexts;
    private readonly IGroup<GameEntity> _shapes;

    public LevelCompleteSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
        _shapes = _contexts.game.GetGroup(GameMatcher.AllOf(GameMatcher.Shape).NoneOf(GameMatcher.Destroyed));
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Shape);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasShape && !entity.isDestroyed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        var game = _contexts.game;
        // Tiles shared by overlapping shapes count once: shapes on {(0,0),(1,0)} and {(1,0)} cover
        // two tiles.
        var covered = new HashSet<Vector2Int>(_shapes.AsEnumerable().SelectMany(e => e.shape.Tiles));
        // Stops when the level is already complete, when no board is set, or while any board cell
        // is uncovered. Covered tiles off the board do not block completion.
        if (game.isLevelComplete || !game.hasLevelShape || !covered.IsSupersetOf(game.levelShape.Tiles))
            return;

        game.isLevelComplete = true;
        var level = game.currentLevel.Value;
        TrackingService.Instance.TrackLevelComplete(level);

        // With 10 textures the level indexes run 0..9, so level 9 or above counts as the last.
        if (level >= _contexts.config.level.LevelTextures.Length - 1)
        {
            TrackingService.Instance.TrackAllLevelsCompleted(level);
            game.CreateGameCanvasView("AllLevelsCompletePopup");
            return;
        }

        game.CreateGameCanvasView("LevelCompletePopup");
    }
}
