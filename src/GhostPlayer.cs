using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays back a recorded run: each update shows the four sections where the run was at the same
/// clock time (penalties excluded, the basis the frames were stamped with).
/// </summary>
public class GhostPlayer : MonoBehaviour
{
    /// <summary>
    /// The four body sections, in the order the frames store them.
    /// </summary>
    [SerializeField]
    private Transform[] _Pieces;

    public ulong steamID;

    public GhostType GhostType { get; set; }
    public List<GhostFrameData> GhostReplayData { get; set; }
    public int GhostReplayIndex { get; set; }

    void Awake()
    {
        GhostReplayData = new List<GhostFrameData>();
    }

    /// <summary>
    /// The ghost is drawn at the transparency chosen in the options.
    /// </summary>
    void Start()
    {
        foreach (Renderer ghostRenderer in GetComponentsInChildren<Renderer>(true))
        {
            Color color = ghostRenderer.material.color;
            color.a = GameOptions.GhostAlpha;
            ghostRenderer.material.color = color;
        }
    }

    /// <summary>
    /// True once the clock has reached the last frame; a ghost without frames is complete.
    /// </summary>
    public bool IsPlaybackComplete()
    {
        return GhostReplayIndex >= GhostReplayData.Count - 1;
    }

    public void UpdatePosition(GameTimer gameTimer)
    {
        if (GhostReplayData.Count == 0)
        {
            return;
        }

        float time = gameTimer.GetTimeInSecondsMinusPenalties();

        while (GhostReplayIndex < GhostReplayData.Count - 1 && GhostReplayData[GhostReplayIndex + 1].time <= time)
        {
            GhostReplayIndex++;
        }

        GhostFrameData frame = GhostReplayData[GhostReplayIndex];
        GhostFrameData nextFrame = IsPlaybackComplete() ? frame : GhostReplayData[GhostReplayIndex + 1];

        // Positions are blended towards the next frame; before the first frame it is held.
        float blend = 0f;
        if (nextFrame.time > frame.time)
        {
            blend = Mathf.Clamp01((time - frame.time) / (nextFrame.time - frame.time));
        }

        transform.position = Vector3.Lerp(frame.piece1Pos, nextFrame.piece1Pos, blend);

        SetPiece(0, Vector3.Lerp(frame.piece1Pos, nextFrame.piece1Pos, blend), frame.piece1Rotation);
        SetPiece(1, Vector3.Lerp(frame.piece2Pos, nextFrame.piece2Pos, blend), frame.piece2Rotation);
        SetPiece(2, Vector3.Lerp(frame.piece3Pos, nextFrame.piece3Pos, blend), frame.piece3Rotation);
        SetPiece(3, Vector3.Lerp(frame.piece4Pos, nextFrame.piece4Pos, blend), frame.piece4Rotation);
    }

    private void SetPiece(int index, Vector3 position, Vector3 rotation)
    {
        if (_Pieces == null || index >= _Pieces.Length || _Pieces[index] == null)
        {
            return;
        }

        _Pieces[index].position = position;
        _Pieces[index].rotation = Quaternion.Euler(rotation);
    }
}
