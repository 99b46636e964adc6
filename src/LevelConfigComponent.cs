using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The level settings asset, read as <c>config.level</c>.
/// </summary>
[Config, Unique]
public sealed class LevelConfigComponent : IComponent
{
    public LevelConfig value;
}
