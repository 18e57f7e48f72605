using UnityEngine;

/// <summary>
/// A UI label pinned to a point in the game world: every frame it is placed where that point
/// appears on screen, on the plane of the UI camera, so it follows the gameplay camera. Without a
/// UI camera the label stands at the world point itself.
/// </summary>
public class WorldSpaceLabel : MonoBehaviour
{
	[SerializeField]
	private Camera _UICamera;

	private Vector3 _WorldPosition;

	public void SetWorldPosition(Vector3 position)
	{
		_WorldPosition = position;
	}

	/// <summary>
	/// Places the label for the world position it holds now; the depth of the label is kept.
	/// </summary>
	public void ConvertToWorldPosition()
	{
		Camera worldCamera = Camera.main;
		if (_UICamera == null || worldCamera == null)
		{
			transform.position = _WorldPosition;
			return;
		}

		Vector3 viewportPosition = worldCamera.WorldToViewportPoint(_WorldPosition);
		Vector3 uiPosition = _UICamera.ViewportToWorldPoint(viewportPosition);
		transform.position = new Vector3(uiPosition.x, uiPosition.y, transform.position.z);
	}

	private void LateUpdate()
	{
		ConvertToWorldPosition();
	}
}
