using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each instance wraps one DualAudioSource and reports the end of its clip once, through
/// SendMessage, to the object that started it.
/// </summary>
public class BaseAudioSource : MonoBehaviour
{
	protected DualAudioSource _AudioSource;
	protected GameObject senderToNotify;
	protected AudioNotification notification;
	protected string notificationCall;
	/// <summary>
	/// Starts true so nothing is reported before the first PlayClip.
	/// </summary>
	protected bool senderNotified = true;
	
	public bool IsPlaying{
		get{return _AudioSource.IsPlaying;}
	}
	
	public DualAudioSource CurrentAudioSource
	{
		get { return _AudioSource; }
	}
	
	void Awake()
	{
		//Add the audio source
		_AudioSource = gameObject.AddComponent<DualAudioSource>();
		_AudioSource.PlayOnAwake = false;
		_AudioSource.Priority = 0;
		
		notification = new AudioNotification();
		
		Initialize();
	}
	
	//override this to do any initialization
	protected virtual void Initialize()
	{
		
	}
	
	public bool IsClipPlaying(AudioClip clip)
	{
		return _AudioSource.IsClipPlaying(clip);
	}
	
	/// <summary>
	/// A clip cut off here reports Completed false to its old sender before the new sender is
	/// stored.
	/// </summary>
	protected void PlayClip(AudioClip clip, bool loop, float volume, GameObject sender)
	{
		//if anything is playing, stop it
		if(_AudioSource.IsPlaying)
		{
			_AudioSource.Stop();
			NotifySender(false);
		}
		
		//set up the new clip
		_AudioSource.Loop = loop;
		_AudioSource.Clip = clip;
		_AudioSource.Volume = volume;
		
		_AudioSource.Play();
		
		// Stored only after Play, so the stop notice above reaches the previous sender, not this
		// one.
		senderToNotify = sender;
		senderNotified = false;
	}
	
	//get time elapsed this clip has been playing, normalized
	public float GetClipAge()
	{
		// Maps playback time over clip length to 0-1, e.g. 3 s into a 12 s clip gives 0.25. Needs
		// a clip assigned.
		return MathE.Map(_AudioSource.Time, 0f, _AudioSource.Clip.length, 0f, 1f);
	}
	
	//notifies the sender that the clip has finished playing
	protected void NotifySender(bool completed)
	{
		// Guards against a second notice for the same clip; Update calls this every frame while
		// idle.
		if(!senderNotified)
		{
			//if a sender is assigned, notify it
			if(senderToNotify != null)
			{
			    // Reads the current clip's name, so this must run before the clip is replaced.
			    notification.ClipName = _AudioSource.Clip.name;
				notification.Completed = completed;
				
				senderToNotify.SendMessage(notificationCall, notification, SendMessageOptions.DontRequireReceiver);
			}	
						
			senderNotified = true;
		}
	}
	
	public virtual void StopClipsBySender(GameObject sender)
	{
		//only continue if a stop is possible
		if(IsStopPossible())
		{
			StopClip(sender);
		}
	}
	
	public virtual void StopClipsBySender(GameObject[] senders)
	{
		//only continue if a stop is possible
		if(IsStopPossible())
		{
			// Stops at the first sender that owns the clip, since one source holds only one
			// sender.
			for(int i = 0; i < senders.Length; ++i)
			{
				if(StopClip(senders[i]))
				{
					break;
				}
			}
		}
	}
	
	public virtual void StopClipsBySender(List<GameObject> senders)
	{
		//only continue if a stop is possible
		if(IsStopPossible())
		{
			for(int i = 0; i < senders.Count; ++i)
			{
				if(StopClip(senders[i]))
				{
					break;
				}
			}
		}
	}
	
	public virtual void StopClipsBySender(GameObject sender, string clipName)
	{
		//only continue if a stop is possible
		if(IsStopPossible(clipName))
		{
			StopClip(sender);
		}
	}
	
	public virtual void StopClipsBySender(GameObject[] senders, string clipName)
	{
		//only continue if a stop is possible
		if(IsStopPossible(clipName))
		{
			for(int i = 0; i < senders.Length; ++i)
			{
				if(StopClip(senders[i]))
				{
					break;
				}
			}
		}
	}
	
	public virtual void StopClipsBySender(List<GameObject> senders, string clipName)
	{
		//only continue if a stop is possible
		if(IsStopPossible(clipName))
		{
			for(int i = 0; i < senders.Count; ++i)
			{
				if(StopClip(senders[i]))
				{
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Setting senderNotified without sending means a clip stopped by its sender is never reported.
	/// </summary>
	protected virtual bool StopClip(GameObject sender)
	{
		if(sender == senderToNotify)
		{
			//indicates this clip was stopped
			_AudioSource.Stop();
			senderNotified = true;
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Stops any clip that is currently playing
	/// </summary>
	/// <returns>Value indicating whether the clip was stopped.</returns>
	public virtual bool StopClip()
	{
		_AudioSource.Stop();
		senderNotified = true;
		
		return true;
	}
	
	public virtual bool StopClipsException(GameObject sender)
	{
		if(sender != senderToNotify)
		{
			//indicates this clip was stopped
			_AudioSource.Stop();
			senderNotified = true;
			
			return true;
		}
		
		return false;
	}
	
	protected bool IsStopPossible()
	{
		// Unlike the overload below, this one tolerates an audio source that is not yet created.
		if(_AudioSource != null && _AudioSource.IsPlaying)
		{
			return true;
		}
		
		return false;
	}
	
	protected bool IsStopPossible(string clipName)
	{
		if(_AudioSource.IsPlaying && clipName == _AudioSource.Clip.name)
		{
			return true;
		}
		
		return false;
	}
}
