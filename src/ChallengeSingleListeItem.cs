using UnityEngine;

/// <summary>
/// Data holder for one entry on the mix level selection screen.
/// </summary>
public class ChallengeSingleListeItem : MonoBehaviour {
	//Containter for Medals amount earned in the Challenge Mode's Mix Level selection screen.
	public GameObject Medal;
	
	//Label for the Challenge Modes's Mix Level selection.
	public UILabel Title;
	
	// Track the index for the menu item if needed.
	[HideInInspector]
	public int levelIndex;
  
	// Track the system name for the level.
	[HideInInspector]
	public string sysName;
	
	[HideInInspector]
	public float systemTime;
	
	// Label to display the actual total time as MM:SS:FF
	public UILabel DisplayTime;
  
	/// <summary>
	/// Also renames the GameObject to the title, but only when a Title label is set.
	/// </summary>
	public void SetTitle(string levelTitle) {
		if (Title == null) {
			return;
		}
		
		Title.text = levelTitle;
    name = levelTitle;
	}
	
	/// <summary>
	/// Highlighting an entry makes the level stored in sysName the current challenge level.
	/// </summary>
	private void OnHighlight() {
		ChallengeLevelManager.SetCurrentLevelByName(sysName);
	}
}
