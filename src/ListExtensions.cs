using System.Collections.Generic;

public static class ListExtensions
{
    /// <summary>
    /// Fisher-Yates shuffle in place with UnityEngine.Random.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            (list[i], list[j]) = (list[j], list[i]);
        }
    }

    /// <summary>
    /// Rotates left by n (mod Count): Shift(1) on [a, b, c] gives [b, c, a].
    /// </summary>
    public static void Shift<T>(this List<T> list, int n)
    {
        n = (n % list.Count + list.Count) % list.Count;
        var head = list.GetRange(0, n);
        list.RemoveRange(0, n);
        list.AddRange(head);
    }
}
