/*
 * Exposes a timer font size, set in the Inspector, through a read-only property.
 */
using UnityEngine;

public class LevelTimerContainer : MonoBehaviour
{
	public int TimerFontSize
	{
		get
		{
			return this._TimerFontSize;
		}
	}

	[SerializeField]
	private int _TimerFontSize;
}
