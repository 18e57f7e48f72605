using UnityEngine;

using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Picks shuffled tracks per playlist type and handles temporary ducking of music and scene
/// ambience.
/// </summary>
public class MusicPlayer : SingletonBase<MusicPlayer>
{
	[SerializeField]
	private MusicScriptableObject trackList;
	
	private MusicInfo currentTrack;
	
	private IndependentTimer musicTimer;
	/// <summary>
	/// Static so the static ReduceVolume can reach it; only the most recently created player owns
	/// it.
	/// </summary>
	private static IndependentTimer heartTimer;
	
	//an array of playlists
	private Dictionary<MusicPlaylistType, MusicPlaylist> playLists = new Dictionary<MusicPlaylistType, MusicPlaylist>();
	private MusicPlaylist currentPlayList;
	
	//global tracking for silencing
	private static bool silenced;
	
	void Awake()
	{
		// Reads trackList, so the serialized list must be set before Awake; SetTrackList
		// afterwards does not rebuild the playlists.
		CreatePlayLists();
		AddTimers();
	}
	
	/// <summary>
	/// Sets a new track list.
	/// </summary>
	/// <param name="trackList">Track list.</param>
    public void SetTrackList(MusicScriptableObject trackList)
	{
		this.trackList = trackList;
	}
	
	//adds and registers with the timers used for song switching and returning from ducking
	private void AddTimers()
	{
		musicTimer = gameObject.AddComponent<IndependentTimer>();
		musicTimer.IsPausable = false;
		musicTimer.TimerFinished += SwitchToNextSong;
		
		heartTimer = gameObject.AddComponent<IndependentTimer>();
		heartTimer.TimerFinished += HeartTimer_TimerFinished;
	}
	
	//breaks the track list down into playlists for each type. Grabs all tracks that have the same playlist type and creates a playlist
	private void CreatePlayLists()
	{
		var playlistTypes = EnumExtensions.GetEnumArray<MusicPlaylistType>();

		foreach(MusicPlaylistType playlistType in playlistTypes)
		{
			//pull out all tracks that have the same playlist type
			MusicInfo[] matchingTracks = (from musicTrack in trackList.MusicTracks
			            where(musicTrack.playlistType & playlistType) == playlistType
			            select musicTrack).ToArray();
			
			playLists[playlistType] = new MusicPlaylist(playlistType, matchingTracks);
		}
	}
	
	//public function to switch to the next song
	public void SwitchToNextSong()
	{
		SwitchSong(GetNewSong());
	}
	
	//public function to switch the playlist
	public void SwitchPlaylist(MusicPlaylistType playlistType)
	{
		if(currentPlayList != null && currentPlayList.PlaylistType == playlistType)
		{
			return;
		}
		
		currentPlayList = playLists[playlistType];
	}
	
	public void StartPlaylist()
	{
		SwitchToNextSong();
	}
	
	public void StartPlaylist(MusicPlaylistType playlistType)
	{
		// Restarting the same playlist is ignored so the current song is not cut off.
		if(currentPlayList == null || currentPlayList.PlaylistType != playlistType)
		{
			SwitchPlaylist(playlistType);
			SwitchToNextSong();
		}
	}
	
	public void PlaySceneAmbience(AudioClip clip)
	{
		float volume = silenced ? 0f : GameOptions.SFXVolume;
		
		Audio.PlayAmbientScene(clip, volume);
	}
	
	public void StopSceneAmbience()
	{
		Audio.StopAmbientScene();
	}
	
	//switches to the specified song
	private void SwitchSong(MusicInfo trackToPlay)
	{
		// Repeating the current track is skipped, so the timer is not restarted.
		if(musicTimer == null || trackToPlay == currentTrack)
		{
			return;
		}
		
		//play the song and grab its length
		float songLength;
		Audio.PlayAmbientGame(trackToPlay.musicClip, GameOptions.MusicVolume, out songLength);
		
		//restart the timer that determines when to move to the next song
		musicTimer.StartTimer(songLength);
		
		currentTrack = trackToPlay;
	}
	
	//determines which song to pick next when the next song trigger goes off
	private MusicInfo GetNewSong()
	{
		// Needs a playlist chosen first; currentPlayList is null until SwitchPlaylist.
		MusicInfo newTrack = currentPlayList.GetNextTrack();
		
		//if the track is the same as our current one, get one more to avoid repeats
		if(currentTrack != null && newTrack != null && newTrack == currentTrack)
		{
			newTrack = currentPlayList.GetNextTrack();
		}
		
		return newTrack;
	}
	
	//returns the volume to normal
	private void HeartTimer_TimerFinished ()
	{
		ResetVolumes();
	}
	
	//output the volume back to normal
	public static void ResetVolumes()
	{
		// A fade still running from ReduceVolumeCompletely would take the volumes down again.
		foreach (FadeMusic fade in Object.FindObjectsOfType<FadeMusic>())
		{
			fade.enabled = false;
			Destroy(fade);
		}
		Audio.ChangeAmbientGameVolume(GameOptions.MusicVolume);
		Audio.ChangeAmbientSceneVolume(GameOptions.SFXVolume);
		
		silenced = false;
	}
	
	//reduces volume output to 10% of both music and SFX
	public static void ReduceVolume()
	{
		//set a timer to return the values to normal
		heartTimer.StartTimer(0.8f);
		
		//drop the values
		Audio.ChangeAmbientGameVolume(GameOptions.MusicVolume * 0.1f);
		Audio.ChangeAmbientSceneVolume(GameOptions.SFXVolume * 0.1f);
	}
	
	/// <summary>
	/// Sets silenced so scene ambience started later plays at zero; ResetVolumes clears it.
	/// </summary>
	public static void ReduceVolumeCompletely()
	{
		silenced = true;
		
		Audio.FadeAmbientGame(0f, 1);
		Audio.FadeAmbientScene(0f, 1);
	}
}
