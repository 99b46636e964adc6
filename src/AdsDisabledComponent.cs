using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique flag once No-Ads is bought, read as <c>areAdsDisabled</c>.
/// </summary>
[App, Unique, FlagPrefix("are"), Event(EventTarget.Any)]
public sealed class AdsDisabledComponent : IComponent { }
