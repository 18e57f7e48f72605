/*
 * Slides a GUI element into its resting local position during BombAttack matches. In other match
 * types, Move simply snaps it back to that position.
 */
using UnityEngine;
using System.Collections;

public class TweenInGameGUI : MonoBehaviour
{
    [SerializeField]
    private Vector3 _StartingOffset;

    [SerializeField]
    private float _Delay;

    [SerializeField]
    private float _TweenTime = 1f;

    private Vector3 _StartingPosition = Vector3.zero;
    private bool CanDoTween { get { return MatchTypeController.IsCurrentMatchType(MatchType.BombAttack); } }

    private void Awake()
    {
        // The resting position is captured once at Awake and is the target of every slide.
        _StartingPosition = transform.localPosition;
    }

    public void Move()
    {
        if (CanDoTween)
        {
            gameObject.SetActive(true);
            StartCoroutine(Tween());
        }
        else
        {
            transform.localPosition = _StartingPosition;
        }
    }

    private IEnumerator Tween()
    {
        SetStartingPosition();

        // Stops any slide already running under this name, so a repeated Move does not run two
        // slides at once.
        iTween.StopByName(gameObject, "GuiTween");

        yield return new WaitForEndOfFrame();

        iTween.MoveTo(gameObject, iTween.Hash("position", _StartingPosition,
                                               "time", _TweenTime,
                                               "delay", _Delay,
                                               "islocal", true,
                                               "easetype", iTween.EaseType.easeInOutQuad,
                                               "name", "GuiTween"));
    }

    public void SetStartingPosition()
    {
        // Does nothing when the resting position is exactly zero or tweening is off. For example,
        // a resting position of (0,-50,0) with an offset of (0,100,0) places the element at
        // (0,50,0), and Tween then moves it back to (0,-50,0).
        if (_StartingPosition == Vector3.zero || !CanDoTween) return;

        transform.localPosition = _StartingPosition + _StartingOffset;
    }
}
