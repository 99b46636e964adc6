using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The view settings asset, read as <c>config.view</c>.
/// </summary>
[Config, Unique]
public sealed class ViewConfigComponent : IComponent
{
    public ViewConfig value;
}
