/*
 * Button behaviour that sets the unique pause flag; ToggleMainMenuSystem reacts by showing the
 * main menu.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    [SerializeField] private UiImageButton _button;

    private Contexts _contexts;

    private void Awake()
    {
        _button.AddClickListener(_ => Pause());
    }

    private void Pause()
    {
        Contexts.sharedInstance.game.isPause = true;
    }
}
