/*
 * Chooses a vsync count per platform from inspector entries and lets other code switch
 * QualitySettings between that count and the one in effect at Awake. The static methods rely on
 * Awake having run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TargetFrameRateController : MonoBehaviour
{
    [SerializeField]
    private List<TargetFrameRate> _PlatformFrameRates;
    private static VSyncCount _CurrentVSyncCount;
    private static VSyncCount _OriginalVSyncCount;

    private void Awake()
    {
        _OriginalVSyncCount = (VSyncCount)QualitySettings.vSyncCount;
        // Takes the first entry whose platform flags match, so at least one entry must cover each
        // platform this runs on.
        TargetFrameRate platformFrameRate = _PlatformFrameRates.Find(targetFrameRate => PlatformController.IsItemOnPlatform(targetFrameRate.RuntimePlatform));
        _CurrentVSyncCount = platformFrameRate.VSyncCount;
    }

    public static void SetToPlatformVSync()
    {
        SetVSyncCount(_CurrentVSyncCount);
    }

    public static void ResetVSyncCount()
    {
        SetVSyncCount(_OriginalVSyncCount);
    }

    private static void SetVSyncCount(VSyncCount count)
    {
        QualitySettings.vSyncCount = (int)count;
    }
}

[System.Serializable]
public class TargetFrameRate
{
    [EnumFlagsAttribute]
    public CustomRuntimePlatforms RuntimePlatform;
    public VSyncCount VSyncCount;
}
