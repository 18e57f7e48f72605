/*
 * Before the base Show runs, displays the gamepad sprite when the first recent round winner index
 * is 0 and the narwhals sprite when it is 1; any other index hides both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeartDropRoundVisual : GameMatchVisual {
  [SerializeField]
  private UISprite _GamepadSprite;

  [SerializeField]
  private UISprite _NarwhalsSprite;
  
  public override float Show(EndGameType endGameCondition) {
    IEnumerable<int> roundWinners = RoundWinController.GetMostRecentRoundWinners();
    
    int winnerIndex = roundWinners.First();

    _GamepadSprite.gameObject.SetActive(winnerIndex == 0);
    _NarwhalsSprite.gameObject.SetActive(winnerIndex == 1);    
    
    return base.Show(endGameCondition);
  }
}
