/*
 * Per-aspect UIRoot heights chosen by Aspect2D.Update; DefaultAspect is used when no listed ratio
 * matches.
 */
using System;
using UnityEngine;

[Serializable]
public class ManualHeights
{
    [FieldName("16x9")]
    public int Aspect16x9;
    [FieldName("16x10")]
    public int Aspect16x10;
    [FieldName("4x3")]
    public int Aspect4x3;
    [FieldName("5x4")]
    public int Aspect5x4;
    public int DefaultAspect;
}
