/*
 * Display aspect ratios as flags; each value is a distinct bit, so several can be combined.
 */
using System;

[Flags]
public enum AspectRatio
{
    Aspect16x9 = 1 << 0,
    Aspect16x10 = 1 << 1,
    Aspect4x3 = 1 << 2,
    Aspect5x4 = 1 << 3,
    AspectOther = 1 << 4
}
