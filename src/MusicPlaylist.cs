/// <summary>
/// Tracks come from a shuffle bag, so the order is randomised rather than fixed.
/// </summary>
public class MusicPlaylist
{
	private ShuffleBag<MusicInfo> _MusicTracks = new ShuffleBag<MusicInfo>();
	public MusicPlaylistType PlaylistType {get; private set;}
	
	//create a new playlist
	public MusicPlaylist(MusicPlaylistType playlistType, params MusicInfo[] musicTracks)
	{
		_MusicTracks.AddItem(musicTracks);
		PlaylistType = playlistType;
	}
	
	//get the next track from the shuffle bag
	public MusicInfo GetNextTrack()
	{
		return _MusicTracks.NextItem();
	}
}
