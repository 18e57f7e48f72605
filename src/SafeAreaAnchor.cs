/*
 * Moves this object to a per-platform local position when it wakes. The first anchor entry whose
 * platform flags match the running platform is used, and with no match the scene position is kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class SafeAreaAnchor : MonoBehaviour
{
    [SerializeField]
    private List<AnchorInfo> _AnchorInfo;

    private void Awake()
    {
        SetOffsetPosition();
    }

    private void SetOffsetPosition()
    {
        AnchorInfo anchorInfo = _AnchorInfo.Find(info => PlatformController.IsItemOnPlatform(info.SafeAreaPlatform));
        if(anchorInfo != null)
        {
            transform.localPosition = anchorInfo.Position;
        }
    }
}
[System.Serializable]
public class AnchorInfo
{
    [EnumFlagsAttribute]
    public CustomRuntimePlatforms SafeAreaPlatform;
    public Vector3 Position;
}
