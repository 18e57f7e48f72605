using UnityEngine;

/// <summary>
/// Data holder for one entry on the challenge group selection screen.
/// </summary>
public class ChallengeGroupSelectItem : MonoBehaviour {
	//Containter for Medals amount earned in the Challenge Mode's group selection screen.
	public GameObject Medal;
	
	//Label for the Challenge Modes's group selection screen.
	public UILabel Title;

	//Label for displaying the best time earned in a challenge group.
	public UILabel DisplayTime;
	
	/// <summary>
	/// Set from code, so it is hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public int GroupIndex;
}
