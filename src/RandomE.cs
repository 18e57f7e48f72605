using System.Collections.Generic;

/// <summary>
/// Random picks and in-place shuffles driven by UnityEngine.Random.
/// </summary>
public static class RandomE
{
    /// <summary>
    /// An empty list gives the default value.
    /// </summary>
    public static T RandomElement<T>(this IList<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }

        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Avoids picking lastIndex again when the list has another element, and stores the index
    /// picked in lastIndex.
    /// </summary>
    public static T RandomElement<T>(IList<T> list, ref int lastIndex)
    {
        if (list.Count == 0)
        {
            return default(T);
        }

        int index = UnityEngine.Random.Range(0, list.Count);
        if (list.Count > 1 && index == lastIndex)
        {
            // Shifting by 1..Count-1 places lands on every other index with equal chance.
            index = (index + UnityEngine.Random.Range(1, list.Count)) % list.Count;
        }

        lastIndex = index;
        return list[index];
    }

    /// <summary>
    /// Fisher-Yates shuffle of the list itself.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
