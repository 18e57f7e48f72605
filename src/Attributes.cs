/*
 * Declares property attributes that only store data, either a type or a display name, for
 * inspector drawers to read. None of them has behavior of its own.
 */
using UnityEngine;

public class BitMaskAttribute : PropertyAttribute
{
	public System.Type propType;
	public BitMaskAttribute(System.Type aType)
	{
		propType = aType;
	}
}

public class EnumFlagsAttribute : PropertyAttribute
{
    public EnumFlagsAttribute() { }
}

public class FieldNameAttribute : PropertyAttribute
{
    public string DisplayName { get; private set; }
    public FieldNameAttribute(string displayName)
    {
        DisplayName = displayName;
    }
}
