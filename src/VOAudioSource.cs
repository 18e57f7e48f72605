using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Voice source that can queue lines, each played after its gap once the previous line ends.
/// </summary>
public class VOAudioSource : BaseAudioSource
{
	private List<QueuedClip> queuedAudio;
	private float queueDelay;
	
	/// <summary>
	/// Estimated seconds until the current line and every queued line finish; counted down every
	/// frame.
	/// </summary>
	private float willFinishAt;
	
	public bool Active
	{
		get
		{
			if(!(_AudioSource.IsPlaying) && queuedAudio.Count == 0)
			{
				return false;
			}
			
			return true;
		}
	}
	
	public float WillFinishAt
	{
		get
		{
			return willFinishAt;
		}
	}
	
	protected override void Initialize()
	{
		queuedAudio = new List<QueuedClip>();
		
		notificationCall = "VOComplete";
		
		base.Initialize();
	}
	
	//wraps the Play method from the base
	public void Play(AudioClip clip, float volume, GameObject sender)
	{
		PlayClip(clip, false, volume, sender);
		// A line played directly (the queue cleared) replaces the running total; a queued line
		// arrives here still in the queue, and its time and the rest's are already counted.
		if(queuedAudio.Count == 0)
		{
			willFinishAt = clip.length;
		}
	}
	
	void Update()
	{
		if(willFinishAt > 0)
		{
			willFinishAt -= Time.deltaTime;
		}
		
		if(_AudioSource != null)
		{
			if(!(_AudioSource.IsPlaying))
			{
				//this clip has finished running and we've notified the sender
				NotifySender(true);
				
				if(queuedAudio.Count > 0)
				{
					// The gap is counted only while idle; playback resets it below.
					queueDelay += Time.deltaTime;
					      
					if(queueDelay >= queuedAudio[0].Delay)
					{
						// Play is called before removal, so the new line runs before the next
						// frame's check.
						Play(queuedAudio[0].Clip, queuedAudio[0].Volume, queuedAudio[0].Sender);
						queuedAudio.RemoveAt(0);
					}
				}
			}
			else
			{
				queueDelay = 0;
			}
		}
	}
	
	public void AddToQueue(AudioClip clip, float volume, float gap, GameObject sender)
	{
		queuedAudio.Add(new QueuedClip(clip, volume, gap, sender));
		
		// For example a 2 s line with a 0.5 s gap adds 2.5 s.
		willFinishAt += clip.length + gap;
	}
	
	public void ClearQueue()
	{
		queuedAudio.Clear();
	}
	
	//public functions to stop clips
	public void StopAllClips()
	{
		// A null sender matches no queued clip that has a sender, so the queue is emptied of all
		// sender-owned clips.
		StopClipsInQueueException(null);
		
		base.StopClipsException(null);
	}
	
	public void StopAllClipsExceptSender(GameObject sender)
	{
		StopClipsInQueueException(sender);
		
		base.StopClipsException(sender);
	}
	
	/// <summary>
	/// Stops all clips playing since the last Play call. Also stops any clips attached to this sender in the playback queue
	/// </summary>
	/// <param name="sender">Sender.</param>
	public override void StopClipsBySender (GameObject sender)
	{
		StopClipsInQueue(sender);
		
		base.StopClipsBySender(sender);
	}

	public override void StopClipsBySender(GameObject[] senders)
	{
		StopClipsInQueue(senders);
		
		base.StopClipsBySender(senders);
	}
	
	public override void StopClipsBySender(List<GameObject> senders)
	{
		StopClipsInQueue(senders);
		
		base.StopClipsBySender(senders);
	}
	
	/// <summary>
	/// Stops the current clip playing that was assigned by this sender and has a matching clip name. Also removes any clips in the playback queue matching that those parameters
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="clipName">Clip name.</param>
	public override void StopClipsBySender (GameObject sender, string clipName)
	{
		StopClipsInQueue(sender, clipName);
		
		base.StopClipsBySender (sender, clipName);
	}
	
	public override void StopClipsBySender(GameObject[] senders, string clipName)
	{
		StopClipsInQueue(senders, clipName);
		
		base.StopClipsBySender (senders, clipName);
	}
	
	public override void StopClipsBySender(List<GameObject> senders, string clipName)
	{
		StopClipsInQueue(senders, clipName);
		
		base.StopClipsBySender (senders, clipName);
	}
	
	//stops clips in the queue based on sender/name
	private void StopClipsInQueue(GameObject sender)
	{
		//check the queue
		for(int i = 0; i < queuedAudio.Count; ++i)
		{
			if(queuedAudio[i].Sender == sender)
			{
				queuedAudio.RemoveAt(i);
				// Step back so the element shifted into slot i is checked too.
				--i;
			}
		}
	}
	
	private void StopClipsInQueueException(GameObject sender)
	{
		//check the queue
		for(int i = 0; i < queuedAudio.Count; ++i)
		{
			if(queuedAudio[i].Sender != sender)
			{
				queuedAudio.RemoveAt(i);
				--i;
			}
		}
	}
	
	private void StopClipsInQueue(GameObject[] senders)
	{
		for(int i = 0; i < senders.Length; ++i)
		{
			StopClipsInQueue(senders[i]);
		}
	}

	private void StopClipsInQueue(List<GameObject> senders)
	{
		for(int i = 0; i < senders.Count; ++i)
		{
			StopClipsInQueue(senders[i]);
		}
	}
	
	private void StopClipsInQueue(GameObject sender, string clipName)
	{
		//check the queue
		for(int i = 0; i < queuedAudio.Count; ++i)
		{
			if(queuedAudio[i].Sender == sender)
			{
				if(queuedAudio[i].Clip.name == clipName)
				{
					queuedAudio.RemoveAt(i);
					--i;
				}
			}
		}
	}
	
	private void StopClipsInQueue(GameObject[] senders, string clipName)
	{
		for(int i = 0; i < senders.Length; ++i)
		{
			StopClipsInQueue(senders[i], clipName);
		}
	}
	
	private void StopClipsInQueue(List<GameObject> senders, string clipName)
	{
		for(int i = 0; i < senders.Count; ++i)
		{
			StopClipsInQueue(senders[i], clipName);
		}
	}
}
