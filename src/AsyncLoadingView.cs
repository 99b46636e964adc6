/*
 * Drives a loading indicator: the outer image spins every frame, the background and rings take
 * their sprite and colors from the current theme, and an ad-transition overlay can fade in on top.
 * Link creates a separate app entity that listens for async-loading removal and ad-transition
 * events, then applies the current ad-transition flag, subscribes to theme changes and applies the
 * theme. Removing async loading flags the linked game entity as destroyed and hides the overlay;
 * OnDestroyed destroys the listener entity and unsubscribes from theme changes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AsyncLoadingView : UnityView, IAnyAsyncLoadingRemovedListener, IThemeable, IAnyAdTransitionListener
{
    [SerializeField]
    private Image _adTransitionImage;

    [SerializeField]
    private bool _isThemeable = true;

    public UiBackground Background;
    public UiImage Inner;
    public UiImage Outer;
    public Vector3 RotationVector;

    private UiElement    _uiElement;
    private IThemeConfig _themeConfig;
    private AppEntity _listener;

    public UiElement UiElement
    {
        get { return _uiElement ?? (_uiElement = GetComponent<UiElement>()); }
    }

    public bool IsThemeable
    {
        get { return _isThemeable; }
        set { _isThemeable = value; }
    }

    private IThemeConfig Theme
    {
        // Falls back to the shared config theme until OnThemeChanged supplies one.
        get { return _themeConfig ?? (_themeConfig = Contexts.sharedInstance.config.theme); }
    }

    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);

        _listener = contexts.app.CreateEntity();
        _listener.AddAnyAsyncLoadingRemovedListener(this);
        _listener.AddAnyAdTransitionListener(this);

        ShowAdTransition(_contexts.app.isAdTransition);
        AddThemeEventListeners();
        UpdateState();
    }

    private void Update()
    {
        // Scaling by the frame's delta time keeps the spin rate independent of frame rate.
        Outer.transform.Rotate(RotationVector * TimeService.Instance.DeltaTime);
    }

    public override void OnDestroyed(GameEntity entity)
    {
        base.OnDestroyed(entity);

        _listener.Destroy();
        RemoveThemeEventListeners();
    }

    public void OnAnyAsyncLoadingRemoved(AppEntity entity)
    {
        // Flags the linked game entity for destruction rather than destroying it here.
        _linkedEntity.isDestroyed = true;
        ShowAdTransition(false);
    }

    #region Themeable

    public void AddThemeEventListeners()
    {
        UiElement.OnThemeChanged += OnThemeChanged;
    }

    public void RemoveThemeEventListeners()
    {
        UiElement.OnThemeChanged -= OnThemeChanged;
    }

    public void OnThemeChanged(IThemeConfig themeConfig)
    {
        _themeConfig = themeConfig;
        UpdateState();
    }

    private void UpdateState()
    {
        // When not themeable, the sprite and colors set on the prefab stay untouched.
        if (IsThemeable)
        {
            Background.Sprite = Theme.AsyncLoadingBackgroundSprite;
            Background.Color = Theme.AsyncLoadingBackgroundColor;

            Inner.Color = Theme.AsyncLoadingInnerColor;
            Outer.Color = Theme.AsyncLoadingOuterColor;
        }
    }
    #endregion

    #region Ad Transition

    public void ShowAdTransition(bool isShow)
    {
        // Stops any running fade so a repeated call does not leave two tweens fighting over alpha.
        _adTransitionImage.DOKill();

        _adTransitionImage.gameObject.SetActive(isShow);

        if (isShow)
        {
            // Alpha is reset first so every fade runs from 0 to 1 over the configured time.
            _adTransitionImage.color = _adTransitionImage.color.SetA(0f);
            _adTransitionImage.DOFade(1f, _contexts.config.game.AdTransitionTimeInSeconds);
        }
    }

    public void OnAnyAdTransition(AppEntity entity)
    {
        ShowAdTransition(true);
    }

    #endregion
}
