/*
 * Advances the tutorial each time a shape entity is folded while tutorial mode is on. It reacts to
 * entities that gain both Shape and Fold, and only while the tutorial flag and step are present.
 * It then compares the next step with the number of folds configured for the current level.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

public sealed class TutorialStepOnFoldSystem : ReactiveSystem<GameEntity> {
    private readonly Contexts _contexts;
    private static SavegameService _savegameService => SavegameService.Instance;

    public TutorialStepOnFoldSystem(Contexts contexts) : base(contexts.game) {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Shape, GameMatcher.Fold));
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasShape &&
               entity.hasFold &&
               _contexts.game.isTutorial &&
               _contexts.game.hasTutorialStep;
    }

    protected override void Execute(List<GameEntity> entities) {
        var level = _contexts.game.currentLevel.Value;
        var steps = _contexts.config.game.TutorialSteps;

        // Past the configured tutorial levels, the step component is removed along with the flag,
        // so listeners lose the step state too.
        if (level >= steps.Length) {
            _savegameService.TutorialComplete = true;
            _contexts.game.isTutorial = false;
            _contexts.game.RemoveTutorialStep();
            return;
        }

        var folds = steps[level].Folds;

        foreach (var entity in entities) {
            var nextStep = _contexts.game.tutorialStep.Step + 1;

            // With three folds configured, step 1 moves to step 2, and a fold at step 2 ends
            // tutorial mode while leaving the last step component in place.
            if (nextStep >= folds.Length) {
                _contexts.game.isTutorial = false;
            } else {
                _contexts.game.isTutorial = true;
                _contexts.game.ReplaceTutorialStep(level, nextStep);
            }
        }
    }
}
