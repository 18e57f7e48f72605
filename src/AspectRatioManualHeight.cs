/*
 * Pairs platform flags with the heights Aspect2D applies on those platforms.
 */
using System;
using UnityEngine;

[Serializable]
public class AspectRatioManualHeight
{
    [EnumFlags]
    public CustomRuntimePlatforms RuntimePlatforms;

    public ManualHeights ManualHeight;
}
