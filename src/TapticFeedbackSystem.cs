/*
 * A request is an app entity carrying an impact style. The system reacts when that component is
 * added, passes the style to Haptics.Impact, then destroys the entity so the request fires once.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// Sends each haptic feedback request to the device, then destroys the request.
/// </summary>
public sealed class TapticFeedbackSystem : ReactiveSystem<AppEntity>
{
    public TapticFeedbackSystem(Contexts contexts) : base(contexts.app)
    {
    }

    protected override ICollector<AppEntity> GetTrigger(IContext<AppEntity> context)
    {
        return context.CreateCollector(AppMatcher.TapticImpactFeedback);
    }

    protected override bool Filter(AppEntity entity)
    {
        // Rechecks the component, since it may be removed before Execute runs.
        return entity.hasTapticImpactFeedback;
    }

    protected override void Execute(List<AppEntity> entities)
    {
        foreach (var entity in entities)
        {
            Haptics.Impact(entity.tapticImpactFeedback.Value);
            entity.Destroy();
        }
    }
}
