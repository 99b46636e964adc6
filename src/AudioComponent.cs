using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// A sound to play once.
/// </summary>
[Audio]
public sealed class AudioComponent : IComponent
{
    public AudioClip Value;
}
