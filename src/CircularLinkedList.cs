using System.Collections.Generic;

/// <summary>
/// Steps through a LinkedList as a ring: past the last node comes the first, and before the
/// first comes the last.
/// </summary>
public static class CircularLinkedList
{
    public static LinkedListNode<T> NextOrFirst<T>(this LinkedListNode<T> current)
    {
        return current.Next ?? current.List.First;
    }

    public static LinkedListNode<T> PreviousOrLast<T>(this LinkedListNode<T> current)
    {
        return current.Previous ?? current.List.Last;
    }
}
