using UnityEngine;

/// <summary>
/// Locked and Priority are stored for callers to read; this class does not act on them.
/// </summary>
public class FXAudioSource : BaseAudioSource
{
	public bool Locked = false;
	public int Priority = int.MaxValue;
	
	protected override void Initialize()
	{
	    Locked = false;
		Priority = int.MaxValue;
		
		notificationCall = "FXComplete";
		
		base.Initialize();
	}
	
	public void Play(AudioClip clip, float volume, bool loop, bool locked, int priority, GameObject sender)
	{
		//set the variables to the desired values
		Locked = locked;
		Priority = priority;
		
		// A looping clip never ends on its own, so it is always locked whatever the caller passed.
		if(loop)
		{
			Locked = true;
		}
		
		//play the specified clip
		PlayClip(clip, loop, volume, sender);
	}
	
	public void Play(AudioClip clip, float volume, bool loop, bool locked, int priority)
	{
		Play(clip, volume, loop, locked, priority, null);
	}
	
	//check to see if playback has finished
	void Update()
	{
		if(_AudioSource != null)
		{
			// A stopped or idle source counts as finished; NotifySender ignores repeat calls.
			if(!(_AudioSource.IsPlaying))
			{
				NotifySender(true);
			}
		}
	}	
}
