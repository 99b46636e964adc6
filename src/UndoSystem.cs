/*
 * Undoes the latest fold on an undo request. It pops the last level step, adds an unfold to that
 * step's shape entity with the stored folding point, direction and tiles, then lowers the undo
 * counter and saves it. Initialize loads the counter from the savegame.
 */
using Entitas;
using UnityEngine;
using System.Collections.Generic;

public class UndoSystem : ReactiveSystem<InputEntity>, IInitializeSystem {
    
    readonly Contexts _contexts;

    public UndoSystem(Contexts contexts) : base(contexts.input) {
        _contexts = contexts;
    }

    public void Initialize()
    {
        _contexts.game.SetUndoCount(SavegameService.Instance.UndoCount);
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context) {
        return context.CreateCollector(InputMatcher.Undo);
    }

    protected override bool Filter(InputEntity entity) {
        // Requests with no recorded steps are filtered out, so the single pop below does not meet
        // an empty stack.
        return entity.isUndo && _contexts.game.hasLevelSteps && _contexts.game.levelSteps.Value.Count > 0;
    }

    protected override void Execute(List<InputEntity> entities) {
        var lastLevelStep = _contexts.game.levelSteps.Value.Pop();

        lastLevelStep.ShapeEntity.AddUnfold(lastLevelStep.FoldingPoint, lastLevelStep.Direction, lastLevelStep.Tiles);
        
        // Replacing with the same stack notifies level-steps listeners of the pop.
        _contexts.game.ReplaceLevelSteps(_contexts.game.levelSteps.Value);
        var newUndoCount = _contexts.game.undoCount.Value - 1;

        // The counter stops at zero.
        if (newUndoCount < 0)
            newUndoCount = 0;
        
        _contexts.game.ReplaceUndoCount(newUndoCount);
        SavegameService.Instance.UndoCount = newUndoCount;

        foreach (var entity in entities)
            entity.Destroy();
    }
}
