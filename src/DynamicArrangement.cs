/*
 * Tags a component with one or more of ten bit-flag groups and tests membership.
 */
using UnityEngine;
using System;

public class DynamicArrangement : MonoBehaviour 
{
    public RepresentationGroup representationGroup;

    [Flags]
    public enum RepresentationGroup
    {
        One = 1 << 0,
        Two = 1 << 1,
        Three = 1 << 2,
        Four = 1 << 3,
        Five = 1 << 4,
        Six = 1 << 5,
        Seven = 1 << 6,
        Eight = 1 << 7,
        Nine = 1 << 8,
        Ten = 1 << 9,
    }

    public bool IsGroup(RepresentationGroup group)
    {
        // A combined group such as One | Two matches only if both bits are set.
        return (representationGroup & group) == group;
    }
}
