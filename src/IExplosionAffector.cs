/*
 * Called on objects within an explosion radius, given a direction vector.
 */
using UnityEngine;

public interface IExplosionAffector
{
    void IsInExplosionRadius(Vector3 direction);
}
