/*
 * Score detail rows. ScoreScreenDetail binds a label, value and sprite. ScoreScreenDetailArgs adds
 * a score value to the base arguments. ScoreScreenDetails fills primary and secondary rows from
 * the current match type, and a rounds row only when the match has rounds.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreScreenDetail
{
	[SerializeField] protected UILabel _DisplayLabel = null;
	[SerializeField] protected UILabel _DisplayValue = null;
	[SerializeField] protected UISprite _DisplaySprite = null;

	/// <summary>
	/// An empty or null text or sprite leaves the current one in place, while the value is always
	/// overwritten.
	/// </summary>
	public void SetValues(string displayText, string scoreValue, string sprite = "")
	{
		if (!string.IsNullOrEmpty(displayText)) {
			_DisplayLabel.text = displayText;
		}
		_DisplayValue.text = scoreValue;
		if (!string.IsNullOrEmpty(sprite)) {
			_DisplaySprite.spriteName = sprite;
		}
	}
	
	public virtual void SetValues(BaseScoreDetailArgs args)
	{
		// The argument must be a ScoreScreenDetailArgs; the same empty-keeps-current rule applies
		// as in the string overload.
		var scoreScreenArgs = args as ScoreScreenDetailArgs;
		if (!string.IsNullOrEmpty(scoreScreenArgs.DisplayText)) {
			_DisplayLabel.text = scoreScreenArgs.DisplayText;
		}
		_DisplayValue.text = scoreScreenArgs.ScoreValue;
		if (!string.IsNullOrEmpty(scoreScreenArgs.Sprite)) {
			_DisplaySprite.spriteName = scoreScreenArgs.Sprite;
		}
	}

	public void Show()
	{
		SetVisualState(true);
	}

	public void Hide()
	{
		SetVisualState(false);
	}

	public void SetVisualState(bool isVisible)
	{
		_DisplayLabel.gameObject.SetActive(isVisible);
		_DisplayValue.gameObject.SetActive(isVisible);
		_DisplaySprite.gameObject.SetActive(isVisible);
	}
}

public class ScoreScreenDetailArgs : BaseScoreDetailArgs
{
	private string _ScoreValue;

	public ScoreScreenDetailArgs(string displayValue, string scoreValue, string sprite = "") 
		: base(displayValue, sprite) { _ScoreValue = scoreValue; }

	public string ScoreValue { get { return _ScoreValue; } }
}

public class ScoreScreenDetails : MonoBehaviour
{
	[SerializeField] protected ScoreScreenDetail _PrimaryDetails = null;
	[SerializeField] protected ScoreScreenDetail _SecondaryDetails = null;
	[SerializeField] private ScoreScreenDetail _RoundDetails = null;
	
	public void Show(int playerIndex)
	{
		gameObject.SetActive(true);
		SetLabelText(playerIndex);
	}

	/// <summary>
	/// Labels and sprites come from the match type, and values come from round scores for the given
	/// player index.
	/// </summary>
	protected virtual void SetLabelText(int playerIndex) {
		var currentMatchType = MatchTypeController.CurrentMatchType;

		var primaryArgs = new ScoreScreenDetailArgs(currentMatchType.GetPrimaryScoreDisplayText(), RoundWinController.GetPrimaryScore(playerIndex).ToString(), currentMatchType.GetPrimaryDisplaySprite());
		var secondaryArgs = new ScoreScreenDetailArgs(currentMatchType.GetSecondaryScoreDisplayText(), RoundWinController.GetSecondaryScore(playerIndex).ToString(), currentMatchType.GetSecondaryDisplaySprite());

		_PrimaryDetails.SetValues(primaryArgs);
		_SecondaryDetails.SetValues(secondaryArgs);
		ShowRoundDetails(playerIndex);
	}

	protected void ShowRoundDetails(int playerIndex)
	{
		// Round wins are shown under the localized rounds label only in round-based matches;
		// otherwise the row's three widgets are deactivated.
		if (MatchOptions.HasRounds) {
			_RoundDetails.Show();
			_RoundDetails.SetValues(
				Localization.Get("RulesText_Rounds"),
				RoundWinController.GetRoundsWon(playerIndex).ToString(),
				string.Empty);
		} else {
			_RoundDetails.Hide();
		}
	}
}
