/*
 * Plays sounds for the end-game condition, then returns whatever the base visual's Show returns.
 */
using UnityEngine;

public class EndGameVisual : GameMatchVisual {
  public override float Show(EndGameType endGameCondition) {
    PlaySound(endGameCondition);
    
    return base.Show(endGameCondition);
  }
  
  private void PlaySound(EndGameType endGameCondition) {
    // Obstacle completion and game finish both play the game sound with 0.5 as the second
    // argument; obstacle and target completion both use the completion announcer; any other
    // condition plays nothing.
    switch (endGameCondition) {
      case EndGameType.ObstacleComplete: {
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_GAME", .5f);
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Announcer_Complete");
        break;
      }
      case EndGameType.GameFinished: {
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_GAME", .5f);
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_Announcer_Game");
        break;
      }
      case EndGameType.TargetComplete: {
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_Target_Complete");
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Announcer_Complete");
        break;
      }
      case EndGameType.Timeout: {
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_Times_Up");
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_Announcer_Time");
        break;
      }
    }
  }
}
