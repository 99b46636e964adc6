using UnityEngine;

/// <summary>
/// The scene's main camera, kept in the app context.
/// </summary>
public class MainCameraView : MonoBehaviour
{
    public Camera Camera;
}
