using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Interstitial ads shown this session.
/// </summary>
[App, Unique]
public sealed class InterstitialsSeenComponent : IComponent
{
    public int Value;
}
