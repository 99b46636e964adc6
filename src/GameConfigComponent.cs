using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The game settings asset, read as <c>config.game</c>.
/// </summary>
[Config, Unique]
public sealed class GameConfigComponent : IComponent
{
    public GameConfig value;
}
