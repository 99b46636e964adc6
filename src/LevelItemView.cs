/*
 * Views for one entry in the level list. Each entry takes its colours from the configured shape
 * palette by level index. It is dimmed when locked, shows a badge when completed, and pulses when
 * it is the current level. Clicking an unlocked entry requests that level and asks all popups to
 * close.
 */
using DG.Tweening;
using Entitas;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small wrapper that tints the badge image shown on completed levels.
/// </summary>
public class BadgeView : MonoBehaviour
{
    [SerializeField] private Image _badgeImage;

    public void SetColor(Color color)
    {
        _badgeImage.color = color;
    } 
}

/// <summary>
/// One selectable level tile; LevelSelectorView creates these and calls Setup once, then SetActive,
/// SetStar and SetBlink on each link.
/// </summary>
public class LevelItemView : MonoBehaviour,
    IPointerClickHandler
{
    [SerializeField] private TextMeshProUGUI _levelText;
    [SerializeField] private Image _backgroundImage;
    [SerializeField] private BadgeView _badge;

    private int _level;
    private bool _isActive;
    
    private Color _color;
    private Sequence _blinkAnimation;

    /// <summary>
    /// The palette wraps by index, and the badge uses the entry two steps ahead. Example: with 5
    /// colours, level 7 shows the label "8" with colour 2 and badge colour 4.
    /// </summary>
    public void Setup(int level)
    {
        _level = level;
        _levelText.text = (level + 1).ToString();
        var contexts = Contexts.sharedInstance;
        _color = contexts.config.view.ClassicShapeColors[level % contexts.config.view.ClassicShapeColors.Length];
        _badge.SetColor(contexts.config.view.ClassicShapeColors[(level + 2) % contexts.config.view.ClassicShapeColors.Length]);
        _backgroundImage.color = _color;
    }

    /// <summary>
    /// Locked tiles blend the colour 30% toward black and drop alpha to half; the click handler
    /// reads _isActive.
    /// </summary>
    public void SetActive(bool isActive)
    {
        _isActive = isActive;
        if (isActive)
        {
            _backgroundImage.color = _color;
            _levelText.color = Color.white.SetA(0.8f);
        }
        else
        {
            _backgroundImage.color = Color.Lerp(_color, Color.black, 0.3f).SetA(0.5f);
            _levelText.color = Color.Lerp(
                    _color, Color.white, 0.5f)
                .SetA(0.5f);
        }
    }
    
    public void SetStar(bool isActive)
    {
        _badge.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Killing any running pulse first keeps repeated calls from stacking sequences; the new pulse
    /// loops forever until the next call.
    /// </summary>
    public void SetBlink(bool isActive)
    {
        _blinkAnimation?.Kill(true);
        
        if (isActive == false)
            return;

        _blinkAnimation = DOTween.Sequence()
            .Append(transform.DOScale(Vector3.one * 1.1f, 0.3f))
            .Append(transform.DOScale(Vector3.one, 0.3f))
            .SetLoops(-1);
    }
    
    /// <summary>
    /// Locked tiles ignore taps. An unlocked tile sends haptic feedback and a StartLevel input,
    /// then sets the unique close flag, which LevelSelectorView reacts to by destroying itself.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (_isActive == false)
            return;

        var contexts = Contexts.sharedInstance;
        contexts.app.CreateEntity()
            .AddTapticImpactFeedback(ImpactFeedback.Light);
        contexts.input.CreateEntity()
            .AddStartLevel(_level, false);
        contexts.game.isCloseAllPopups = true;
    }
}
