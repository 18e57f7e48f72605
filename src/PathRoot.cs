/*
 * Draws the path through PathNodes as a white scene-view gizmo using iTween.
 */
using UnityEngine;

public class PathRoot : MonoBehaviour 
{
	public Transform[] PathNodes;

	private void OnDrawGizmos()
	{
		iTween.DrawPath(PathNodes, Color.white);
	}


}
