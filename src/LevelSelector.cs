/// <summary>
/// Empty feature: its constructor adds no systems, so it executes nothing.
/// </summary>
public sealed class LevelSelector : Feature
{
    public LevelSelector(Contexts contexts)
    {
    }
}
