using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// Instantiates the prefab named by an entity's Asset, links it and stores it as the entity's View.
/// Canvas views are linked when they are created, so only entities without a View are handled.
/// </summary>
public sealed class ViewSystem : ReactiveSystem<GameEntity>
{
    private readonly Contexts _contexts;

    public ViewSystem(Contexts contexts) : base(contexts.game)
    {
        _contexts = contexts;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Asset);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasAsset && !entity.hasView && !entity.isDestroyed;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            var view = Object.Instantiate(Resources.Load<GameObject>(entity.asset.Value)).GetComponent<UnityView>();
            entity.AddView(view);
            view.Link(_contexts, entity);
        }
    }
}
