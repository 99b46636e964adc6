/// <summary>
/// A button drawn as an image.
/// </summary>
public class UiImageButton : UiButton
{
}
