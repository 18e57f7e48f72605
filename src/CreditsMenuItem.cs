/*
 * A component whose Start and Update bodies are empty, so it adds no behaviour.
 */
using UnityEngine;

public class CreditsMenuItem : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
		
	}
}
