/*
 * One track entry; its playlist type may combine several flag values.
 */
using UnityEngine;

[System.Serializable]
public class MusicInfo
{
	public string trackName;
	public AudioClip musicClip;
	public string composerName;
	
	[EnumFlags]
	public MusicPlaylistType playlistType;
}
