/*
 * Popup telling the player no ad is available; it opens itself when linked and closes when the
 * continue button is pressed.
 */
using UnityEngine;

public class NoAdsAvailablePopUpView : PopupView
{
    [SerializeField] private UiButton _continueButton;

    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);
        Open();
    }

    private void Awake()
    {
        _continueButton.AddClickListener(_ => Continue());
    }

    private void Continue()
    {
        Close();
    }
}
