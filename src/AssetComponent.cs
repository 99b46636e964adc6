using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Name of the Resources prefab that shows this entity.
/// </summary>
[Game]
public sealed class AssetComponent : IComponent
{
    public string Value;
}
