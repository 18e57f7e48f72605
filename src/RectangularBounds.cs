/*
 * A serializable rectangle defined by four marker transforms. Each edge reads one world axis of
 * its marker. Each corner combines the x of the left or right marker with the y of the top or
 * bottom marker, at z 0. Values are read live, so moving a marker moves the rectangle.
 */
using System;
using UnityEngine;

[Serializable]
public class RectangularBounds
{
	public Transform PositionTop;

	public Transform PositionBottom;

	public Transform PositionLeft;

	public Transform PositionRight;

    /// <summary>
    /// Every bound and corner reads its transforms directly, so the markers it uses must be
    /// assigned.
    /// </summary>
    public float TopBound
    {
        get
        {
            return PositionTop.position.y;
        }
    }

    public float BottomBound
    {
        get
        {
            return PositionBottom.position.y;
        }
    }

    public float LeftBound
    {
        get
        {
            return PositionLeft.position.x;
        }
    }

    public float RightBound
    {
        get
        {
            return PositionRight.position.x;
        }
    }

    public Vector3 TopLeftPosition
    {
        get
        {
            return new Vector3(PositionLeft.position.x, PositionTop.position.y, 0f);
        }
    }

    public Vector3 TopRightPosition
    {
        get
        {
            return new Vector3(PositionRight.position.x, PositionTop.position.y, 0f);
        }
    }

    public Vector3 BottomRightPosition
    {
        get
        {
            return new Vector3(PositionRight.position.x, PositionBottom.position.y, 0f);
        }
    }

    public Vector3 BottomLeftPosition
    {
        get
        {
            return new Vector3(PositionLeft.position.x, PositionBottom.position.y, 0f);
        }
    }

	private void Start()
	{
		
	}

	private void Update()
    {
	}

    /// <summary>
    /// Draws the edges from top-left to top-right, bottom-right, bottom-left and back. Gizmos calls
    /// only draw from gizmo callbacks such as OnDrawGizmos.
    /// </summary>
    public void DrawRectangleGizmo(Color gizmoColor)
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawLine(TopLeftPosition, TopRightPosition);
        Gizmos.DrawLine(TopRightPosition, BottomRightPosition);
        Gizmos.DrawLine(BottomRightPosition, BottomLeftPosition);
        Gizmos.DrawLine(BottomLeftPosition, TopLeftPosition);
    }
}
