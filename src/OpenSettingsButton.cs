/*
 * Button behaviour that, when clicked, creates a game canvas view entity for the settings screen,
 * using the shared contexts captured in Awake.
 */
using UnityEngine;

public class OpenSettingsButton : MonoBehaviour
{
    [SerializeField] private UiButton _button;
    private Contexts _contexts;

    private void Awake()
    {
        _contexts = Contexts.sharedInstance;
        _button.AddClickListener(_ => OpenSettingsMenu());
    }

    private void OpenSettingsMenu()
    {
        _contexts.game.CreateGameCanvasView("SettingsScreen");
    }
}
