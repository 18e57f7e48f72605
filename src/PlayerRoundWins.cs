/*
 * Shows one player's round-win icons for the current match: icons past the match's round count are
 * hidden, and among the visible ones the first N are marked won, N being that player's rounds won.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerRoundWins : MonoBehaviour {
	private List<RoundIcon> roundIcons = new List<RoundIcon>();
	private int playerIndex;

	private void Awake() {
		var icons = GetComponentsInChildren<RoundIcon>();
		roundIcons.AddRange(icons);
		// Sorted by GameObject name, so icon order follows the child names rather than hierarchy
		// order.
		roundIcons.Sort((a ,b) => a.name.CompareTo(b.name));
	}

	public void SetIndex(int index){
		playerIndex = index;
	}

	public void Hide() {
		if(roundIcons != null) {
			for(int i = 0; i < roundIcons.Count; i++) {
				roundIcons[i].Hide();
			}
		}
	}

	public void TryShowRounds() {
		if(MatchOptions.HasRounds) {
			Show();
		} else {
			Hide();
		}
	}

	/// <summary>
	/// Example: with Rounds 3, two wins and five icons, icons 0 and 1 show won, icon 2 shows
	/// original, and icons 3 and 4 are hidden.
	/// </summary>
	public void Show() {
		int maxRoundsToShow = MatchOptions.Rounds;
		
		if(roundIcons != null) {
			for(int i = 0; i < roundIcons.Count; i++) {
				if (i < maxRoundsToShow) {
					roundIcons[i].Show();
					
					int roundsWon = GetRoundsWon();
					if(i < roundsWon) {
						roundIcons[i].SetToRoundWon();
					} else {
						roundIcons[i].SetToOriginal();
					}
				} else {
					roundIcons[i].Hide();
				}
			}
		}
	}
	
	private int GetRoundsWon() {
		if(MatchTypeController.IsCurrentMatchType(MatchType.BombAttack)) {
			// In Bomb Attack the index -1 reads slot 0 and every other index reads slot 1.
			if(playerIndex == -1) {
				return RoundWinController.GetRoundsWon(0);
			} else {
				return RoundWinController.GetRoundsWon(1);
			}

		}
		
		return RoundWinController.GetRoundsWon(playerIndex);
	}

	public void SetColor(Color colorToSet) {
		foreach(var icon in roundIcons) {
			icon.SetColor(colorToSet);
		}
	}

	public void Reset() {
		for(int i = 0; i < roundIcons.Count; i++) {
			roundIcons[i].SetToOriginal();
		}
	}
}
