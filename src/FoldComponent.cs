/*
 * Component holding a single two-dimensional fold value for an entity.
 */
using Entitas;
using UnityEngine;

public sealed class FoldComponent : IComponent
{
    public Vector2 Value;
}
