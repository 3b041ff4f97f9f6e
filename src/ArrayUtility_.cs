/*
 * Shuffles a list in place by swapping each position with a random same-or-later position, or
 * picks one random element; integer Random.Range excludes its upper bound.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ArrayUtility_
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int end = list.Count;
        for (int i = 0; i < end - 1; ++i)
        {
            int j = Random.Range(i, end);
            var tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }

    public static T RandomElement<T>(this IList<T> list)
    {
        int range = Random.Range(0, list.Count);
        return list[range];
    }
}
