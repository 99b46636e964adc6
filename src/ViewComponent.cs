using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The view linked to this entity.
/// </summary>
[Game]
public sealed class ViewComponent : IComponent
{
    public UnityView Value;
}
