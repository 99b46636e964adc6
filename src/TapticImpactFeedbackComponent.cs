using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// A haptic impact to send to the device.
/// </summary>
[App]
public sealed class TapticImpactFeedbackComponent : IComponent
{
    public ImpactFeedback Value;
}
