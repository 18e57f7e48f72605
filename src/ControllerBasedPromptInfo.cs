/*
 * Picks prompt sprite names for the controller type of the first controller with input, and treats
 * a Wii U Pro Controller as the GamePad.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ControllerBasedPromptInfo : MonoBehaviour {
  [SerializeField]
  private List<PlayerControlSpriteInfo> _PossibleSprites = new List<PlayerControlSpriteInfo>();
  
  public List<string> GetSpriteNames() {
    // Returns the name of every matching entry in list order, or an empty list if none match.
    return _PossibleSprites.Where(sprite => sprite.ControlType == GetPlayerControlType())
                           .Select(spriteInfo => spriteInfo.SpriteName)
                           .ToList();
  }
  
  private AssignedControlType GetPlayerControlType() {
    AssignedControlType controlType = PlayerControlManager.FirstControllerWithInput.ControllerType;
    
    // WiiU and Wii use the same prompts.
    if (controlType == AssignedControlType.WiiUProController) {
      return AssignedControlType.WiiGamePad;
    }
    
    return controlType;
  }
}
