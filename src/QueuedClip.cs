/*
 * Holds one queued clip together with its volume, delay and requesting sender.
 */
using UnityEngine;

public struct QueuedClip
{
	public QueuedClip(AudioClip clip, float volume, float delay, GameObject sender)
	{
		this.Clip = clip;
		this.Volume = volume;
		this.Delay = delay;
		this.Sender = sender;
	}

	public AudioClip Clip;
	public float Volume;
	public float Delay;
	public GameObject Sender;
}
