/*
 * Event arguments carrying an optional display text and a sprite name, both read-only once
 * constructed, for score detail rows.
 */
using System;
using UnityEngine;

public class BaseScoreDetailArgs : EventArgs
{
	private string _DisplayText;
	private string _Sprite;

	public BaseScoreDetailArgs() { }
	public BaseScoreDetailArgs(string displayValue, string sprite)
	{
		_DisplayText = displayValue;
		_Sprite = sprite;
	}

	public string DisplayText { get { return _DisplayText; } }
	public string Sprite { get { return _Sprite; } }
}
