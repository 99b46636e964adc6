using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Screen insets in pixels that the board keeps clear of.
/// </summary>
[App, Unique]
public sealed class SafeAreaComponent : IComponent
{
    public float Top;
    public float Bottom;
}
