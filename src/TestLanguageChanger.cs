using UnityEngine;

/// <summary>
/// Has no behaviour; it adds nothing when attached.
/// </summary>
public class TestLanguageChanger : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	}
}
