/// <summary>
/// Names of the world view prefabs (used with nameof as an entity's Asset).
/// </summary>
public enum AssetMap
{
    LevelView,
    ShapeView
}
