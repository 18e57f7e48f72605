using System;
using UnityEngine;

/// <summary>
/// Serializable pairing of an Animation component and an AnimationClip, editable as one field.
/// </summary>
[Serializable]
public class TriggerScreenAnimation
{
	public Animation _AnimationComponent;
	public AnimationClip _Clip;
}
