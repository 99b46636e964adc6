using System;
using System.Linq;

public static class ArrayExtensions
{
    public static T Random<T>(this T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// Picks an index with probability proportional to its weight.
    /// </summary>
    public static int GetRandomWeightedIndex(float[] weights)
    {
        float value = UnityEngine.Random.Range(0f, weights.Sum());
        for (int i = 0; i < weights.Length; i++)
        {
            value -= weights[i];
            if (value < 0)
            {
                return i;
            }
        }

        // Only reached when the draw hits the total exactly: the last index with a weight.
        return Array.FindLastIndex(weights, w => w > 0);
    }
}
