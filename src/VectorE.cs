/*
 * Returns a vector whose three components are each drawn independently between min and max.
 */
using UnityEngine;

public static class VectorE
{
	public static Vector3 GetRandomVector3(float min, float max)
	{
		return new Vector3(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max));
	}
}
