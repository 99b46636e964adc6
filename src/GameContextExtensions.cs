using System.Linq;
using UnityEngine;

public static class GameContextExtensions
{
    /// <summary>
    /// Creates an entity with the asset and its view, made at once under the game canvas and
    /// linked. With isUnique, an open view of that asset is returned instead of a second one.
    /// </summary>
    public static GameEntity CreateGameCanvasView(this GameContext context, string asset, bool isUnique = false)
    {
        var open = isUnique ? FindOpenView(context, asset) : null;
        if (open != null)
        {
            return open;
        }

        var entity = context.CreateEntity();
        entity.AddAsset(asset);
        var view = Object.Instantiate(Resources.Load<GameObject>(asset), context.gameCanvasEntity.view.Value.transform)
            .GetComponent<UnityView>();
        entity.AddView(view);
        view.Link(Contexts.sharedInstance, entity);
        return entity;
    }

    /// <summary>
    /// Like CreateGameCanvasView, but the view (a ModalUnityView) suspends the modal under it while
    /// it is open.
    /// </summary>
    public static GameEntity CreateModalGameCanvasView(this GameContext context, string asset, bool isUnique = false)
    {
        var open = isUnique ? FindOpenView(context, asset) : null;
        if (open != null)
        {
            return open;
        }

        var entity = context.CreateGameCanvasView(asset);
        ((ModalUnityView) entity.view.Value).OpenModal();
        return entity;
    }

    private static GameEntity FindOpenView(GameContext context, string asset)
    {
        return context.GetEntities(GameMatcher.Asset)
            .FirstOrDefault(e => !e.isDestroyed && e.hasView && e.asset.Value == asset);
    }
}
