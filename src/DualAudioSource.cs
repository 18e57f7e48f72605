/*
 * Drives two AudioSource components on one object as a pair, one assigned to the Wii U gamepad, so
 * both play the same clip with the same settings. Each setter caches the value and copies it to
 * both sources; playing state and time are read from the TV source alone.
 */
using UnityEngine;

public class DualAudioSource : MonoBehaviour
{
	private AudioSource _TvAudioSource;
	private AudioSource _GamepadAudioSource;
	
	private bool _PlayOnAwake;
	private int _Priority;
	private bool _Loop;
	private AudioClip _Clip;
	private float _Volume;
		
	public bool PlayOnAwake
	{
		get { return _PlayOnAwake; }
		// Setters dereference both sources, so Initialize must have run first.
		set
		{
			_PlayOnAwake = value;
			
			_TvAudioSource.playOnAwake = _PlayOnAwake;
			_GamepadAudioSource.playOnAwake = _PlayOnAwake;
		}
	}
	
	public int Priority
	{
		get { return _Priority; }
		set
		{
			_Priority = value;
			
			_TvAudioSource.priority = _Priority;
			_GamepadAudioSource.priority = _Priority;
		}
	}
	
	public bool IsPlaying
	{
		get { return _TvAudioSource.isPlaying; }
	}
	
	public float Time
	{
		get { return _TvAudioSource.time; }
	}
	
	public bool Loop
	{
		get { return _Loop; }
		set
		{
			_Loop = value;
			
			_TvAudioSource.loop = _Loop;
			_GamepadAudioSource.loop = _Loop;
		}
	}
	
	public AudioClip Clip
	{
		get { return _Clip; }
		set
		{
			_Clip = value;
			
			_TvAudioSource.clip = _Clip;
			_GamepadAudioSource.clip = _Clip;
		}
	}
	
	public float Volume
	{
		get { return _Volume; }
		set
		{
			_Volume = value;
			
			_TvAudioSource.volume = _Volume;
			_GamepadAudioSource.volume = _Volume;
		}
	}
	
	void Awake()
	{
		Initialize();
	}
	
	/// <summary>
	/// Each call adds two new sources and drops the references to any earlier pair.
	/// </summary>
	public void Initialize()
	{
		_TvAudioSource = gameObject.AddComponent<AudioSource>();
		
		_GamepadAudioSource = gameObject.AddComponent<AudioSource>();
		WiiUInput.AssignAudioSourceToGamePad(_GamepadAudioSource);
	}
	
	public bool IsClipPlaying(AudioClip clip)
	{
		// The clip match is by reference.
		return (_TvAudioSource.clip == clip && _TvAudioSource.isPlaying);
	}
	
	public void Play()
	{
		_TvAudioSource.Play();
		_GamepadAudioSource.Play();
	}
	
	public void Stop()
	{
		_TvAudioSource.Stop();
		_GamepadAudioSource.Stop();
	}
}
