using UnityEngine;

/// <summary>
/// The Heart Drop / Bomb Attack drop player's pointer: the left mouse button and the pointer's
/// position in screen pixels.
/// </summary>
public class MouseHeartDropControl : IHeartDropControl
{
	public bool GetTouchDown()
	{
		return Input.GetMouseButtonDown(0);
	}

	public bool GetTouchUp()
	{
		return Input.GetMouseButtonUp(0);
	}

	public Vector3 GetTouchPosition()
	{
		return Input.mousePosition;
	}
}
