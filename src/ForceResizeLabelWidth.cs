using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A label representing a username on the lobby screen should never be very long.
///
/// The later versions of NGUI respect the maximum width of a UILabel, but our approved version doesn't.
///
/// This script forces the label to resize within a maximum width depending on the aspect ratio
/// we're on.
/// </summary>
public class ForceResizeLabelWidth : MonoBehaviour
{
	[SerializeField]
	private List<AspectRatioLabelWidth> _LabelWidths;
	[SerializeField]
	private List<PlatformLabelWidth> _PlatformLabelWidths;

	[SerializeField]
	private int _MaxWidth = 200;

	private int _StartingWidth;

	private UILabel _LabelComponent;

	/// <summary>
	/// The maximum width has to be set before the first resize runs.
	/// </summary>
	void Awake()
	{
		GetMaxWidth();
		GetLabelComponent();
		SetLabelDimensions();
	}

	/// <summary>
	/// The component is cached once and its first width is recorded as the starting width.
	/// </summary>
	void GetLabelComponent()
	{
		if (_LabelComponent != null)
			return;

		_LabelComponent = GetComponent<UILabel>();
		_StartingWidth = _LabelComponent.width;
	}

	/// <summary>
	/// An aspect-ratio match wins over a platform match; if neither matches, the serialized default
	/// stays in place.
	/// </summary>
	void GetMaxWidth()
	{
		bool foundAspectRatio = false;
		foreach (AspectRatioLabelWidth label in _LabelWidths)
		{
			// The first matching entry in list order is used.
			if (Aspect2D.IsSameAsCurrentAspectRatio(label.Aspect))
			{
				_MaxWidth = label.MaxWidth;
				foundAspectRatio = true;
				break;
			}
		}

		if (!foundAspectRatio)
		{
			foreach (PlatformLabelWidth platformLabel in _PlatformLabelWidths)
			{
				if (PlatformController.IsItemOnPlatform(platformLabel.RuntimePlatform))
				{
					_MaxWidth = platformLabel.MaxWidth;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Keeps the limit in place whenever the text changes.
	/// </summary>
	void OnTextChanged()
	{
		SetLabelDimensions();
	}

	void SetLabelDimensions()
	{
		GetLabelComponent();
		if (_LabelComponent == null)
			return;

		// The label takes its text's width first, so a shorter text can leave the limit again.
		_LabelComponent.overflowMethod = UILabel.Overflow.ResizeFreely;
		// At or past the maximum, the label is fixed to the maximum width and the text shrinks to
		// fit.
		if (_LabelComponent.width >= _MaxWidth)
		{
			_LabelComponent.SetDimensions(_MaxWidth, _LabelComponent.height);
			_LabelComponent.overflowMethod = UILabel.Overflow.ShrinkContent;
		}
		else
		{
			// The starting width only goes down, tracking the smallest width seen.
			if (_StartingWidth > _LabelComponent.width)
			{
				_StartingWidth = _LabelComponent.width;
			}

			// Keeps the current size but goes back to free resizing, so a shorter name can shrink
			// the label again.
			_LabelComponent.SetDimensions(_LabelComponent.width, _LabelComponent.height);
			_LabelComponent.overflowMethod = UILabel.Overflow.ResizeFreely;
		}

	}
}


[System.Serializable]
public class AspectRatioLabelWidth
{
	[EnumFlags]
	public AspectRatio Aspect = AspectRatio.Aspect16x9;

	public int MaxWidth = 200;
}

[System.Serializable]
public class PlatformLabelWidth
{
	[EnumFlags]
	public CustomRuntimePlatforms RuntimePlatform;

	public int MaxWidth = 200;
}
