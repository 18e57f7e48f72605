/*
 * ApplyBump receives a bumper's push as a single vector.
 */
using UnityEngine;

public interface IBumperActor
{
    void ApplyBump(Vector3 pushVector);
}
