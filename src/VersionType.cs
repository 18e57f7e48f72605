/*
 * Build kinds as bit flags, so they combine: Full|Demo is 3.
 */
using System;

[Flags]
public enum VersionType
{
    Full = 1 << 0,
    Demo = 1 << 1,
    Kiosk = 1 << 2
}
