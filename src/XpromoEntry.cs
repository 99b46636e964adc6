/// <summary>
/// A cross-promoted game.
/// </summary>
public class XpromoEntry
{
    public string Name;
}
