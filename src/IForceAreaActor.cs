/*
 * Separates a one-off burst force from a constant force an area applies.
 */
using UnityEngine;

public interface IForceAreaActor
{
    void ApplyBurstForce(Vector3 force);
    void ApplyConstantForce(Vector3 force);
}
