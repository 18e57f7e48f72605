/*
 * In Awake, sets the UIAnchor's relative offset from the first entry whose platform flags include
 * the current platform. List order decides between several matches, and no match leaves the offset
 * unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIAnchor))]
public class PlatformSafeAreaRelativeOffset : MonoBehaviour
{
    [SerializeField]
    private List<RelativeOffsetInfo> _OffsetInfo;

    private UIAnchor _Anchor;

    private void Awake()
    {
        _Anchor = GetComponent<UIAnchor>();

        SetOffsetPosition();
    }

    private void SetOffsetPosition()
    {
        RelativeOffsetInfo offsetInfo = _OffsetInfo.Find(info => PlatformController.IsItemOnPlatform(info.SafeAreaPlatform) == true);
        if (offsetInfo != null && _Anchor != null)
        {
            _Anchor.relativeOffset = offsetInfo.RelativeOffset;
        }
    }
}

[Serializable]
public class RelativeOffsetInfo
{
    /// <summary>
    /// A flags field, so one entry can cover several platforms.
    /// </summary>
    [EnumFlags]
    public CustomRuntimePlatforms SafeAreaPlatform;
    public Vector2 RelativeOffset;
}
