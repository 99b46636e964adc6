using DG.Tweening;

public class SkipLevelView : BottomUiButton,
    IAnyCurrentLevelListener, 
    IAnyLevelCompleteListener
{
    public override void Setup(Contexts contexts)
    {
        base.Setup(contexts);
        _button.AddClickListener(_ =>
        {
            SkipLevel();
        });

        var entity = _contexts.game.CreateEntity();
        entity.AddAnyCurrentLevelListener(this);
        entity.AddAnyLevelCompleteListener(this);
    }

    private void SkipLevel()
    {
        // Disabling first stops repeated taps while the ad plays; on failure the button stays off
        // until the level changes.
        SetEnabled(false);
        AdService.Instance.ShowRewardedVideo("SkipLevel", success =>
        {
            if (success)
            {
                // Reads the shared contexts, not _contexts, and starts the next level number.
                var level = Contexts.sharedInstance.game.currentLevel.Value;
                var ie = Contexts.sharedInstance.input.CreateEntity();
                ie.AddStartLevel(level + 1, false);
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
