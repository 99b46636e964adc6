using UnityEngine;

/// <summary>
/// A view linked to a game entity; the view goes when the entity is flagged Destroyed.
/// </summary>
public class UnityView : MonoBehaviour, IDestroyedListener
{
    protected Contexts _contexts;
    protected GameEntity _linkedEntity;

    public virtual void Link(Contexts contexts, GameEntity entity)
    {
        _contexts = contexts;
        _linkedEntity = entity;
        _linkedEntity.AddDestroyedListener(this);
    }

    public virtual void OnDestroyed(GameEntity entity)
    {
        Destroy(gameObject);
    }
}
