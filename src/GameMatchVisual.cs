using UnityEngine;

/// <summary>
/// A banner shown between rounds and at the end of a match or run; Show returns how long it stays
/// up. A child named after an EndGameType is the art Show(EndGameType) shows for that ending.
/// </summary>
public class GameMatchVisual : MonoBehaviour
{
	[SerializeField]
	private UILabel _Label;
	[SerializeField]
	private float _ShowTime = 2f;

	private bool _IsShowing;
	private float _HideTime;

	public virtual float Show()
	{
		return ShowBanner();
	}

	/// <summary>
	/// Not virtual, so a subclass whose Show passes its text to Show(string) is not called again.
	/// </summary>
	private float ShowBanner()
	{
		NGUITools.SetActive(gameObject, true);
		_IsShowing = true;
		_HideTime = Time.time + _ShowTime;
		return _ShowTime;
	}

	public virtual float Show(EndGameType endGameCondition)
	{
		foreach (Transform child in transform)
		{
			if (System.Enum.IsDefined(typeof(EndGameType), child.name))
			{
				NGUITools.SetActive(child.gameObject, child.name == endGameCondition.ToString());
			}
		}

		return ShowBanner();
	}

	public float Show(string textToShow)
	{
		if (_Label != null)
		{
			_Label.text = textToShow;
		}

		return ShowBanner();
	}

	/// <summary>
	/// Checked by time rather than a coroutine, so a banner whose screen was hidden meanwhile
	/// still goes away as soon as it is active again.
	/// </summary>
	private void Update()
	{
		if (_IsShowing && Time.time >= _HideTime)
		{
			_IsShowing = false;
			NGUITools.SetActive(gameObject, false);
		}
	}
}
