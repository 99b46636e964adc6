using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The audio settings asset, read as <c>config.audio</c>.
/// </summary>
[Config, Unique]
public sealed class AudioConfigComponent : IComponent
{
    public AudioConfig value;
}
