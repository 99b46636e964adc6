/*
 * Decides whether a level starts in tutorial mode by reacting to StartLevel input entities.
 * Initialize marks the tutorial complete for saves whose highest level is above 0. Execute then
 * ends the tutorial for levels beyond the configured steps; otherwise, if the tutorial is not
 * complete, it sets the tutorial flag and step 0 of that level.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

public sealed class SetTutorialOnStartLevelSystem : ReactiveSystem<InputEntity>, IInitializeSystem {
    private readonly Contexts _contexts;
    private static SavegameService _savegameService => SavegameService.Instance;

    public SetTutorialOnStartLevelSystem(Contexts contexts) : base(contexts.input) {
        _contexts = contexts;
    }

    public void Initialize() {
        if (_savegameService.HighestLevel > 0) {
            _savegameService.TutorialComplete = true;
        }
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context) {
        return context.CreateCollector(InputMatcher.StartLevel);
    }

    protected override bool Filter(InputEntity entity) {
        return entity.hasStartLevel;
    }

    protected override void Execute(List<InputEntity> entities) {
        foreach (var entity in entities) {
            var level = entity.startLevel.Value;

            // With five configured tutorial steps, levels 0 through 4 can show the tutorial, and
            // level 5 or higher marks it complete.
            if (level >= _contexts.config.game.TutorialSteps.Length) {
                _savegameService.TutorialComplete = true;
                _contexts.game.isTutorial = false;
                return;
            }

            if (!_savegameService.TutorialComplete) {
                _contexts.game.isTutorial = true;
                _contexts.game.ReplaceTutorialStep(level, 0);
            }
        }
    }
}
