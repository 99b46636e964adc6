/*
 * Each frame places the camera on negative z at the distance where the cube's scaled height and
 * width both fit inside the field of view narrowed by 10 degrees.
 */
using UnityEngine;

public class SpriteToArrayTest : MonoBehaviour
{


    [SerializeField] private Camera _camera;
    [SerializeField] private Transform _cube;
    
    

    void Update()
    {
        float alpha = (_camera.fieldOfView - 10f) * Mathf.Deg2Rad;
        var hDist = _cube.localScale.y / 2 / Mathf.Tan(alpha / 2);
        var wDist = _cube.localScale.x / 2 / (Mathf.Tan(alpha / 2) * _camera.aspect);

        var posZ = Mathf.Max(hDist, wDist);
        _camera.transform.position = Vector3.zero.SetZ(-posZ);
    }
}
