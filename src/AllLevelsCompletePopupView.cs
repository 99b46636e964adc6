/*
 * Popup that opens as soon as it is linked; its continue button asks for level zero as a fresh
 * start and destroys the popup entity.
 */
using Localizations;
using UnityEngine;

public class AllLevelsCompletePopupView : PopupView
{
    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);
        Open();
    }

    [SerializeField]
    private UiButton _continueButton;

    private void Awake()
    {
        _continueButton.AddClickListener(_ => Continue());
    }

    private void Continue()
    {
        // Restart false makes the start-level system shuffle or shift the colors and reset the
        // hint.
        _contexts.input.CreateEntity().AddStartLevel(0, false);
        _linkedEntity.isDestroyed = true;
    }
}
