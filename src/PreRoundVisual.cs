/*
 * Plays the round-start sound and shows localized round text numbered one past GetCurrentRounds,
 * so a value of 0 shows round 1.
 */
using UnityEngine;

public class PreRoundVisual : GameMatchVisual {
  public override float Show() {
    string textToShow = GetTextToShow();
    
    SingletonBase<SFXManager>.Instance.PlaySound("SFX_UIRoundStart");
    
    return base.Show(textToShow);
  }
  
  private string GetTextToShow() {
    int round = RoundWinController.GetCurrentRounds()+1;
    
    return Localization.Get( "Rounds_BeginRoundText" ) + " " + round;
  }
}
