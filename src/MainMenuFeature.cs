/// <summary>
/// Groups the main-menu systems; only ToggleMainMenuSystem is added.
/// </summary>
public class MainMenuFeature : Feature
{
    public MainMenuFeature(Contexts contexts)
    {
        Add(new ToggleMainMenuSystem(contexts));
    }
}
