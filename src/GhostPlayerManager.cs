/*
 * Records the local player's piece positions during a run and plays back saved runs as ghost
 * objects. Init creates the recording list, which RecordAndUpdatePositions fills at a fixed sample
 * interval; WriteReplay packs it into 84-byte frames for UserSaving, and LoadReplay reads saved
 * frames back, making one GhostPlayer per entry and filling its GhostReplayData. ghostPlayers is
 * shared by playback, reset, removal and the ghost comparison queries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GhostPlayerManager : MonoBehaviour
{
    [SerializeField]
    private GhostPlayer ghostPlayerPrefab;

    [SerializeField]
    private float ghostSampleInterval = 0.1f; //in seconds
    /// <summary>
    /// Counts down to the next sample; at 0 the next call samples immediately.
    /// </summary>
    private float ghostSampleTimer;

    private List<GhostPlayer> ghostPlayers = new List<GhostPlayer>();

    //cache of ghost positions that are created
    List<GhostFrameData> currentReplayPositions;

    public void Init()
    {
        currentReplayPositions = new List<GhostFrameData>();
    }

    public void RecordAndUpdatePositions(GameTimer gameTimer)
    {
        // Recording runs even when ghosts are not shown, so the recording is still built in that
        // mode.
        RecordReplayPosition(gameTimer);

        //this is to facilitate the option for not displaying ghosts - challenge mode.
        if (GameOptions.AllowGhosts)
        {
            UpdateGhostPosition(gameTimer);
        }
    }

    public void RecordReplayPosition(GameTimer gameTimer)
    {
        if (PlayerManager.ActivePlayers == null)
        {
            return;
        }

        // With the default 0.1 s interval at 60 fps the timer drops about 0.0167 per frame, so
        // roughly every sixth frame is sampled.
        if (ghostSampleTimer > 0)
        {
            ghostSampleTimer -= Time.deltaTime;
        }                  

        if (ghostSampleTimer <= 0)
        {
            // Reset before the empty-list check, so frames with no players still use up the
            // interval.
            ghostSampleTimer = ghostSampleInterval;

            if (PlayerManager.ActivePlayers.Count <= 0)
            {
                return;
            }

            //The first player is the local user so grab the data from them
            Player localPlayer = PlayerManager.ActivePlayers[0];

            if (localPlayer != null)
            {
                GhostFrameData replayFrameData = localPlayer.GetReplayFrameData();
                replayFrameData.time = gameTimer.GetTimeInSecondsMinusPenalties();
                currentReplayPositions.Add(replayFrameData);
            }            
        }
    }

    void Start()
    {
    }

    public void WriteReplay()
    {
        int activeLevelID = ChallengeLevelManager.GetCurrentLevelID();

        // 21 four-byte floats per frame: the time plus, for each of four pieces, x and y position
        // and three rotation values; z is not stored.
        int totalBytesPerFrame = 84;

        int totalBytes = totalBytesPerFrame * currentReplayPositions.Count;

        // Capacity is the exact size, so the buffer from GetBuffer handed to SaveGhost holds just
        // the written frames.
        MemoryStream ghostMemoryStream = new MemoryStream(totalBytes);
        using (BinaryWriter writer = new BinaryWriter(ghostMemoryStream))
        {
            foreach (GhostFrameData ghostFrame in currentReplayPositions)
            {
                // Field order here must match the read order in LoadReplayFromBinary.
                writer.Write(ghostFrame.time);

                writer.Write(ghostFrame.piece1Pos.x);
                writer.Write(ghostFrame.piece1Pos.y);
                writer.Write(ghostFrame.piece1Rotation.x);
                writer.Write(ghostFrame.piece1Rotation.y);
                writer.Write(ghostFrame.piece1Rotation.z);

                writer.Write(ghostFrame.piece2Pos.x);
                writer.Write(ghostFrame.piece2Pos.y);
                writer.Write(ghostFrame.piece2Rotation.x);
                writer.Write(ghostFrame.piece2Rotation.y);
                writer.Write(ghostFrame.piece2Rotation.z);

                writer.Write(ghostFrame.piece3Pos.x);
                writer.Write(ghostFrame.piece3Pos.y);
                writer.Write(ghostFrame.piece3Rotation.x);
                writer.Write(ghostFrame.piece3Rotation.y);
                writer.Write(ghostFrame.piece3Rotation.z);

                writer.Write(ghostFrame.piece4Pos.x);
                writer.Write(ghostFrame.piece4Pos.y);
                writer.Write(ghostFrame.piece4Rotation.x);
                writer.Write(ghostFrame.piece4Rotation.y);
                writer.Write(ghostFrame.piece4Rotation.z);
            }
        }

        UserSaving.SaveGhost(activeLevelID, ghostMemoryStream.GetBuffer());
    }

	public void LoadReplay()
	{
        List<GhostData> loadedGhostDatas = UserSaving.LoadGhost(ChallengeLevelManager.GetCurrentLevelID());
        Debug.Log("*GhostPlayerManager* - LoadReplay()");

        foreach (GhostData ghostData in loadedGhostDatas)
        {
            // Each saved entry gets its own new ghost of the saved type, tagged with the entry's
            // user ID.
            LoadReplayFromBinary(ghostData.ghostData, ghostData.userID, CreateGhost(ghostData.ghostType));   
        }        
	}

    public void LoadReplayFromBinary(byte[] ghostData, ulong steamID, GhostPlayer ghostPlayer)
    {
        ghostPlayer.steamID = steamID;

        MemoryStream ms = new MemoryStream(ghostData);
        int totalBytesPerFrame = 84;

        using (BinaryReader reader = new BinaryReader(ms))
        {
            reader.BaseStream.Position = 0;

            // Each pass reads 84 bytes, so the data length is expected to be a whole multiple of
            // 84; an empty array adds no frames.
            for (int i = 0, l = (int)reader.BaseStream.Length; i < l; i += totalBytesPerFrame)
            {
                GhostFrameData ghostFrameData = new GhostFrameData();
                ghostFrameData.time = reader.ReadSingle();

                // Depth is not saved, so every piece is placed at z = 0.5.
                ghostFrameData.piece1Pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), 0.5f);
                ghostFrameData.piece1Rotation = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

                ghostFrameData.piece2Pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), 0.5f);
                ghostFrameData.piece2Rotation = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

                ghostFrameData.piece3Pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), 0.5f);
                ghostFrameData.piece3Rotation = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

                ghostFrameData.piece4Pos = new Vector3(reader.ReadSingle(), reader.ReadSingle(), 0.5f);
                ghostFrameData.piece4Rotation = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

                ghostPlayer.GhostReplayData.Add(ghostFrameData);
            }
        }

        Debug.Log("*GhostPlayerManager* - LoadReplayFromBinary");
    }

    public GhostPlayer CreateGhost(GhostType ghostType)
    {
        // Spawned at the origin and kept in ghostPlayers so later resets, updates and RemoveGhosts
        // reach it.
        GhostPlayer ghostPlayer = Instantiate(ghostPlayerPrefab, Vector3.zero, Quaternion.identity) as GhostPlayer;
        ghostPlayer.GhostType = ghostType;
        ghostPlayers.Add(ghostPlayer);
        return ghostPlayer;
    }

    public void RemoveGhosts()
    {
        foreach(GhostPlayer ghostPlayer in ghostPlayers)
        {
            Destroy(ghostPlayer.gameObject);
        }

        // Cleared after the loop, since removing entries while enumerating a List would throw.
        ghostPlayers.Clear();
    }

    public void ReplayReset()
    {
        // Drops the current recording, then rewinds every ghost to its first frame and parks it
        // far out of view at -9999.
        currentReplayPositions.Clear();

        foreach(GhostPlayer ghostPlayer in ghostPlayers)
        {
            ghostPlayer.GhostReplayIndex = 0;

            if(ghostPlayer != null)
            {
                ghostPlayer.transform.position = new Vector3(-9999, -9999, -9999);
            }            
        }
    }

    public bool BeatFriendGhost()
    {
        foreach(GhostPlayer ghostPlayer in ghostPlayers)
        {
            // True while at least one Friend ghost has not finished playback; false if there are
            // none.
            if(ghostPlayer.GhostType == GhostType.Friend && !ghostPlayer.IsPlaybackComplete())
            {
                return true;
            }
        }

        return false;
    }

    public bool BeatYourGhost()
    {
        foreach(GhostPlayer ghostPlayer in ghostPlayers)
        {
            // Same test for ghosts of type Me.
            if(ghostPlayer.GhostType == GhostType.Me && !ghostPlayer.IsPlaybackComplete())
            {
                return true;
            }
        }

        return false;
    }

    public void UpdateGhostPosition(GameTimer gameTimer)
    {        
        foreach(GhostPlayer ghostPlayer in ghostPlayers)
        {
            ghostPlayer.UpdatePosition(gameTimer);
        }
    }
}
