/*
 * Two-item pair with equality, hashing and ordering by Item1 and then Item2. The items are
 * settable, and equality and the hash follow their current values.
 */
using System;
using System.Collections.Generic;

public class Tuple<T1, T2> : IComparable<Tuple<T1, T2>>, IEquatable<Tuple<T1, T2>>
{
    private EqualityComparer<T1> comparer1 = EqualityComparer<T1>.Default;
    private EqualityComparer<T2> comparer2 = EqualityComparer<T2>.Default;

    internal Tuple(T1 item1, T2 item2)
    {
        Item1 = item1;
        Item2 = item2;
    }

    public T1 Item1 { get; set; }
    public T2 Item2 { get; set; }

    public override string ToString()
    {
        return "(" + Item1 + ", " + Item2 + ")";
    }

    public override bool Equals(object obj)
    {
        // Returns false for null or for any other type, because the is test fails on both.
        return obj is Tuple<T1, T2> && Equals((Tuple<T1, T2>)obj);
    }

    public bool Equals(Tuple<T1, T2> other)
    {
        return comparer1.Equals(Item1, other.Item1) && comparer2.Equals(Item2, other.Item2);
    }

    public override int GetHashCode()
    {
        int hash = 17;
        // Combines the two item hashes from seed 17 with a multiplier of 29; in an unchecked
        // context any overflow wraps around.
        hash = 29 * hash + comparer1.GetHashCode(Item1);
        hash = 29 * hash + comparer2.GetHashCode(Item2);
        return hash;
    }

    public int CompareTo(Tuple<T1, T2> other)
    {
        // Item1 decides the order and Item2 only breaks ties, so (1, 5) sorts before (2, 0).
        int result = Comparer<T1>.Default.Compare(Item1, other.Item1);
        if(result != 0)
        {
            return result;
        }
        return Comparer<T2>.Default.Compare(Item2, other.Item2);
    }
}
