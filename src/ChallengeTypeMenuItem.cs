/*
 * Tags a menu item with a challenge category; DebugDisableDown clears its down-navigation item on
 * Start.
 */
using UnityEngine;

public class ChallengeTypeMenuItem : MonoBehaviour {
	public ChallengeModeCategory ChallengeCategory;
  
  public bool DebugDisableDown;
	
	private void Start() {
    if (DebugDisableDown) {
      GetComponent<MenuItemChanger>().OnDownItem = null;
    }
	}
}
