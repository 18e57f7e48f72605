/*
 * Inspector-edited asset of tracks and version flags; MusicTracks hands out the stored array, not
 * a copy.
 */
using UnityEngine;

public class MusicScriptableObject : ScriptableObject
{
	[SerializeField]
	[EnumFlags]
	private VersionType trackType;
	
	[SerializeField]
	private MusicInfo[] musicTracks;
	
	public VersionType TrackType
	{
		get {return trackType;}
	}
	
	public MusicInfo[] MusicTracks
	{
		get { return musicTracks;}
	}
}
