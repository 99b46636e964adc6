using Entitas;

/// <summary>
/// Destroys the game entities flagged Destroyed, after their views have heard the event.
/// </summary>
public sealed class DestroyEntitySystem : ICleanupSystem
{
    private readonly IGroup<GameEntity> _destroyed;

    public DestroyEntitySystem(Contexts contexts)
    {
        _destroyed = contexts.game.GetGroup(GameMatcher.Destroyed);
    }

    public void Cleanup()
    {
        foreach (var entity in _destroyed.GetEntities())
        {
            entity.Destroy();
        }
    }
}
