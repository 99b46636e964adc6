/*
 * Level-complete popup that opens on linking. It animates a badge tinted with the current level's
 * shape color, picks a random title, and on some levels slides in a cross-promotion panel.
 * Continue shows an interstitial and, in its callback, asks for the next level and closes the
 * popup. Awake captures the badge's resting position, which Link uses as the target after
 * offsetting the badge.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class LevelCompletePopupView : PopupView {

    [SerializeField]
    private UiButton _continueButton;
    [SerializeField]
    private UiLabel _label;
    [SerializeField]
    private Transform _awesomeTextTransform;
    [SerializeField]
    private UnityEngine.UI.Image _badge;
    private string[] _victoryPhrases;
    private Vector3 _badgeTargetPos;

    [Header("XPromo")]
    [SerializeField]
    private RectTransform _xPromoTransform;
    private Sequence _xpromoTween;

    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);
        Open();

        _continueButton.AddClickListener(Continue);

        int currentLevel = _contexts.game.currentLevel.Value;
        // Colors cycle with the level: with 5 colors, level 7 uses index 2.
        Color color = _contexts.config.view.ShapeColors[currentLevel % _contexts.config.view.ShapeColors.Length];
        // The badge starts 50 units low, 1.3 times larger and transparent. The sequence below
        // brings it back to the captured position, full color and scale, then adds a small bounce.
        _badge.transform.localPosition -= new Vector3(0, 50, 0);
        _badge.transform.localScale = Vector3.one * 1.3f;
        _badge.color = color.SetA(0);
        

        DOTween.Sequence()
            .AppendInterval(.3f)
            .Append(_awesomeTextTransform.DOPunchScale(Vector3.one * 0.2f, 0.3f, 10, 1f))
            .Join(_badge.transform.DOLocalMove(_badgeTargetPos, .3f).SetEase(Ease.InQuad))
            .Join(_badge.DOColor(color, .3f).SetEase(Ease.InQuad))
            .Join(_badge.transform.DOScale(Vector3.one, .3f).SetEase(Ease.InQuad))
            .Append(_badge.transform.DOScale(Vector3.one * 0.9f, .1f))
            .Append(_badge.transform.DOScale(Vector3.one * 1.1f, .1f))
            .Append(_badge.transform.DOScale(Vector3.one, .2f));
        
        _label.Text = _contexts.app.localization.value.LevelCompleteTitles.ArrayFromCSV().Random();

        // Needs a level above the minimum that is a multiple of the frequency: with minimum 10 and
        // frequency 5, levels 15, 20 and so on.
        bool useXPromo = currentLevel > _contexts.config.game.MinLevelCompleteXpromo && (currentLevel % _contexts.config.game.LevelCompleteXpromoFrequency) == 0;

        if (useXPromo)
        {
            _xPromoTransform.gameObject.SetActive(true);
            var xPromoAnchor = _xPromoTransform.anchoredPosition;
            var xPromoRot = _xPromoTransform.localRotation.eulerAngles;
            // The panel starts a screen width to the right, 400 lower and turned -180 degrees.
            // After 0.15 s its position and rotation ease back to the stored values.
            _xPromoTransform.anchoredPosition = new Vector2(Screen.width, _xPromoTransform.anchoredPosition.y - 400f);
            _xPromoTransform.localRotation = Quaternion.Euler(new Vector3(0,0,-180f));

            _xpromoTween = DOTween.Sequence().Insert(.15f, _xPromoTransform.DOAnchorPos(xPromoAnchor, 0.8f).SetEase(Ease.OutExpo))
                .Insert(.15f, _xPromoTransform.DOLocalRotate(xPromoRot, 0.8f).SetEase(Ease.OutExpo)).Play();
        }
        else
        {
            _xPromoTransform.gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        _badgeTargetPos = _badge.transform.localPosition;

    }

    private void Continue(UiButton button)
    {
        AdService.Instance.ShowInterstitial("Continue", () =>
        {
            _contexts.input.CreateEntity().AddStartLevel(_contexts.game.currentLevel.Value + 1, false);
            Close();
        });

        // Removed at once so further taps do not call Continue again while the interstitial runs.
        _continueButton.RemoveAllClickListener();
    }
}
