using UnityEngine;

/// <summary>
/// A struct, so a Player's snapshot field is usable without being assigned.
/// </summary>
public struct VelocitySnapshot
{
    public Vector3 velocity;
    public Vector3 angularVelocity;

    public void Init()
    {
        velocity = Vector3.zero;
        angularVelocity = Vector3.zero;
    }
}
