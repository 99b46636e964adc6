using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The texts of the current language.
/// </summary>
[App, Unique]
public sealed class LocalizationComponent : IComponent
{
    public Localizations.Localization value;
}
