using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The UI theme, read as <c>config.theme</c>. Any-listeners hear each change.
/// </summary>
[Config, Unique, Event(EventTarget.Any)]
public sealed class ThemeConfigComponent : IComponent
{
    public IThemeConfig value;
}
