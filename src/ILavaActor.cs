/*
 * Lava can clear an actor's velocity and push it by a vector.
 */
using UnityEngine;

public interface ILavaActor
{
    void ResetVelocity();
    void ApplyLavaPush(Vector3 pushVector);
}
