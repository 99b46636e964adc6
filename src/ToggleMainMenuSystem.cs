/*
 * Keeps the main menu in step with game state. The menu should be shown when no level is current
 * or when the game is paused. The check runs once at initialization and again whenever
 * CurrentLevel or Pause is added or removed. It creates the menu canvas or destroys the existing
 * one only when the desired state differs from the current isMainMenu flag.
 */
using System.Collections.Generic;
using Entitas;

public class ToggleMainMenuSystem : ReactiveSystem<GameEntity>, IInitializeSystem
{
    private readonly Contexts _contexts;
    
    public ToggleMainMenuSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    public void Initialize()
    {
        UpdateMainMenuVisible();
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        // Both components are unique, so the entities collected here are irrelevant; Execute just
        // re-evaluates the global state.
        return context.CreateCollector(GameMatcher.AnyOf(GameMatcher.CurrentLevel, GameMatcher.Pause).AddedOrRemoved());
    }

    protected override bool Filter(GameEntity entity)
    {
        return true;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        UpdateMainMenuVisible();
    }

    private void UpdateMainMenuVisible()
    {
        var shouldShow = _contexts.game.hasCurrentLevel  == false || _contexts.game.isPause;

        // No change needed, which also stops a second menu from being created while one exists.
        if (shouldShow == _contexts.game.isMainMenu)
            return;

        if (_contexts.game.isMainMenu)
        {
            _contexts.game.mainMenuEntity.isDestroyed = true;
            return;
        }

        // Tags the new canvas entity, so isMainMenu and mainMenuEntity can find it next time.
        _contexts.game.CreateGameCanvasView("MainMenu")
            .isMainMenu = true;
    }
}
