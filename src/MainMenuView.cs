/*
 * Main menu screen that wires its buttons to actions: opening the level selector or settings as
 * modal views, buying the no-ads product, rating the app, and resuming play. Awake creates an app
 * entity that listens for ads being disabled, and OnDestroy destroys it. Link registers the linked
 * entity for close-all-popups events, which unpause the game.
 */
using UnityEngine;

public class MainMenuView : UnityView, IAnyCloseAllPopupsListener, IAnyAdsDisabledListener
{
    [SerializeField] UiImageButton _playButton;
    [SerializeField] UiButton _levelsButton;
    [SerializeField] UiImageButton _settingsButton;
    [SerializeField] UiButton _buyNoAds;
    [SerializeField] UiButton _rateUsButton;

    static IapService _iapService => IapService.Instance;

    /// <summary>
    /// Created in Awake only to hold the ads-disabled listener, and destroyed in OnDestroy.
    /// </summary>
    AppEntity _adsDisabledListener;

    void Awake()
    {
        _playButton.AddClickListener((btn) => Play());

        _levelsButton.AddClickListener ((btn) =>
            _contexts.game.CreateModalGameCanvasView("LevelSelectorScreen", true));
        
        _settingsButton.AddClickListener((btn) =>
        {
            _contexts.game.CreateModalGameCanvasView("SettingsScreen", true);
        });
        
        _buyNoAds.AddClickListener((btn) => _iapService.BuyProduct(NoAdsIapProduct.ProductId));
        _rateUsButton.AddClickListener(btn => AppRating.Rate());
        
        _adsDisabledListener = Contexts.sharedInstance.app.CreateEntity();
        _adsDisabledListener.AddAnyAdsDisabledListener(this);
    }

    void OnDestroy()
    {
        _adsDisabledListener.Destroy();
    }

    /// <summary>
    /// With no current level, opens the level selector as a non-modal view and leaves isPause
    /// unchanged. Otherwise, clearing isPause resumes the level.
    /// </summary>
    void Play()
    {
        _contexts.app.CreateEntity().AddTapticImpactFeedback(ImpactFeedback.Light);

        if (!_contexts.game.hasCurrentLevel)
        {
            _contexts.game.
                CreateGameCanvasView("LevelSelectorScreen", true);
            
            return;
        }

        _contexts.game.isPause = false;
    }

    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);
        
        _linkedEntity.AddAnyCloseAllPopupsListener(this);
        
        // Sets the button's starting visibility. OnAnyAdsDisabled hides it later if ads are
        // disabled while the menu exists.
        _buyNoAds.gameObject.SetActive(!_contexts.app.areAdsDisabled);
    }

    /// <summary>
    /// Unpauses the game just as Play does when a level exists.
    /// </summary>
    public void OnAnyCloseAllPopups(GameEntity entity)
    {
        _contexts.game.isPause = false;
    }
    
    public void OnAnyAdsDisabled(AppEntity entity) =>
        _buyNoAds.gameObject.SetActive(false);
}
