/*
 * Set of platforms as bit flags, so one value can name several.
 */
using System;

/// <summary>
/// Each member is its own bit, so values combine with | and test with &amp;.
/// </summary>
[Flags]
public enum CustomRuntimePlatforms
{
    Standalone = 1 << 0,
    PS3 = 1 << 1,
    PS4 = 1 << 2,
    Wii = 1 << 3,
    XBox = 1 << 4,
    Web = 1 << 5
}
