/*
 * Returns a copy of a Vector3 with only its z replaced.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }
}
