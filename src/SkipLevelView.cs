/*
 * Bottom-bar button that plays a rewarded video and, on success, starts the level after the
 * current one and tracks the skip. It disables itself while the ad runs and on level completion,
 * and it re-enables when a new current level is set, using listeners on its own game entity.
 */
using DG.Tweening;

public class SkipLevelView : BottomUiButton,
    IAnyCurrentLevelListener, 
    IAnyLevelCompleteListener
{
    private GameEntity _listener;

    public override void Setup(Contexts contexts)
    {
        base.Setup(contexts);
        _button.AddClickListener(_ =>
        {
            SkipLevel();
        });

        _listener = _contexts.game.CreateEntity();
        _listener.AddAnyCurrentLevelListener(this);
        _listener.AddAnyLevelCompleteListener(this);
    }

    private void OnDestroy()
    {
        _listener?.Destroy();
    }

    private void SkipLevel()
    {
        SetEnabled(false);
        // A failed or declined ad leaves the button disabled until the next current-level event
        // turns it back on.
        AdService.Instance.ShowRewardedVideo("SkipLevel", success =>
        {
            if (success)
            {
                var level = Contexts.sharedInstance.game.currentLevel.Value;
                Contexts.sharedInstance.input.CreateEntity().AddStartLevel(level + 1, false);
                TrackingService.Instance.TrackSkipLevel(level);
            }
        }, () => {});
    }

    public void OnAnyCurrentLevel(GameEntity entity, int value)
    {
        SetEnabled(true);
    }

    public void OnAnyLevelComplete(GameEntity entity)
    {
        SetEnabled(false);
    }
}
