using UnityEngine;
using System;

/// <summary>
/// Suspend, resume and resource callbacks that only log or do nothing.
/// </summary>
public class XboxOneStarwhalPLM : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	void ResourceAvailabilityChangedEvent(bool amConstrained)
	{
	}

	// Update is called once per frame
	void Update () {
	}

    void Suspending () {
        Debug.Log("Suspending game");
    }

    void Resuming (double span) {
        TimeSpan suspensionDuration = TimeSpan.FromSeconds(span);
        Debug.Log ("FromC#: Resuming: Time Suspended = " + suspensionDuration.ToString());
    }
}
