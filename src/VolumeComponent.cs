using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Volume of the sound on the same entity.
/// </summary>
[Audio]
public sealed class VolumeComponent : IComponent
{
    public float Value;
}
