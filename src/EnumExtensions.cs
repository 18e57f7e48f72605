/*
 * Converts values into a target enum type by their numeric value and lists an enum's members,
 * throwing when the input does not fit.
 */
using UnityEngine;
using System;


public static class EnumExtensions
{
	public static T CastTargetEnum<T>(Enum enumToCast)
    {
        Type target = typeof (T);
		// Matches by underlying number, not by name: a source member worth 2 becomes whichever T
		// member is worth 2, and a value with no T member throws.
		Enum newEnum = (Enum)Enum.ToObject(target, enumToCast);
        if (!Enum.IsDefined(target, newEnum))
        {
            throw new NotSupportedException("Cannot convert supplied enum to target enum: " + enumToCast.GetType() + " -> " + typeof(T));
        }
        return (T)(object)newEnum;
    }

	public static T CastTargetEnum<T>(int valueToCast)
	{
		Type target = typeof (T);
		Enum newEnum = (Enum)Enum.ToObject(target, valueToCast);
		if (!Enum.IsDefined(target, newEnum))
		{
			throw new NotSupportedException("Cannot convert supplied int to target enum(" + typeof(T) + ")");
		}
		return (T)(object)valueToCast;
	}

	public static T[] GetEnumArray<T>()
    {
        if (typeof(T).IsEnum)
        {
            // Enum.GetValues returns the members sorted by underlying value.
            return (T[])Enum.GetValues(typeof(T));
		}
		throw new ArgumentException("The type supplied must be an Enumeration", "T");
    }
}
