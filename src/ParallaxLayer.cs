/*
 * Every frame, slides this layer horizontally from boundsRight to boundsLeft as the main camera
 * crosses the current level's playable width, keeping its y and z.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour 
{


	public Transform boundsTop;

	public Transform boundsBottom;

	public Transform boundsLeft;

	public Transform boundsRight;

	private RectangularBounds levelBounds;

	private void Start()
	{
		
	}

	private void Update()
	{
		Level currlevel = LevelManager.Instance.CurrentLevel;
		if (currlevel == null)
			return;
		var cameraPosition = Camera.main.transform.position;

		var width = Mathf.Abs(currlevel.playableArea.RightBound - currlevel.playableArea.LeftBound);
		if (width > 0.01f)
		{
			// For example, a playable area from 0 to 20 with the camera at x 5 gives 0.25; with
			// bounds at -4 and 4 the layer sits at 2.
			var progress = Mathf.Clamp01((cameraPosition.x - currlevel.playableArea.LeftBound) / Mathf.Max(0.000001f, width));
			var p = transform.position;
			var x = boundsRight.position.x - progress * (boundsRight.position.x - boundsLeft.position.x);
			var y = p.y;

			transform.position = new Vector3(x, y, p.z);

		}
	}
}
