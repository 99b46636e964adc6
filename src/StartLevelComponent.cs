using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Request to start a level, or to restart the current one. The entity is destroyed at cleanup.
/// </summary>
[Input, Cleanup(CleanupMode.DestroyEntity)]
public sealed class StartLevelComponent : IComponent
{
    public int Value;
    public bool IsRestart;
}
