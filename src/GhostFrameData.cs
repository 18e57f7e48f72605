using UnityEngine;

/// <summary>
/// One sample of a run: the time (penalties excluded) and the position and euler rotation of
/// the four body sections.
/// </summary>
public class GhostFrameData
{
    public float time;

    public Vector3 piece1Pos;
    public Vector3 piece2Pos;
    public Vector3 piece3Pos;
    public Vector3 piece4Pos;

    public Vector3 piece1Rotation;
    public Vector3 piece2Rotation;
    public Vector3 piece3Rotation;
    public Vector3 piece4Rotation;
}
