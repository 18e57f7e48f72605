/*
 * Tweens a UIWidget's size and local position between the values captured at Start and the
 * serialized targets, in either direction. Two iTween value tweens do the work, and their update
 * callbacks apply each step. Awake fetches the widget and Start records the starting size and
 * position. Until then, ScaleToOriginalSize does nothing and Reset leaves the widget alone. Every
 * new tween or Reset first stops any running or pending tween on this object.
 */
using System.Collections;
using UnityEngine;

public class TweenResizedSprite : MonoBehaviour
{
    [HideInInspector]
    public float Delay = 0F;

    [HideInInspector]
    public GameObject StartCallbackObject;

    [SerializeField]
    float _Time = 0.5f;

    [SerializeField]
    bool _UseSpeed = false;

    [SerializeField]
    float _Speed = 75f;

    [SerializeField]
    iTween.EaseType _EaseType = iTween.EaseType.easeInOutQuad;

    [SerializeField]
    Vector2 _TargetSize;
    public Vector2 TargetSize { get { return _TargetSize; } set { _TargetSize = value; } }

    [SerializeField]
    Vector2 _TargetPosition;

    public float TweenTime { get { return _Time; } set { _Time = value; } }

    Vector2 _OriginalSize;
    Vector3 _OriginalPosition;

    Vector2 _CurrentSize;
    Vector3 _CurrentPosition;

    UIWidget _InternalWidget;

    bool _HasSetOriginalPositions;

    void Awake()
    {
        _InternalWidget = GetComponent<UIWidget>();
    }

    void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        _OriginalSize = _InternalWidget.localSize;
        _OriginalPosition = _InternalWidget.transform.localPosition;
        _HasSetOriginalPositions = true;
    }

    public void ScaleToTargetSize()
    {
        // The Vector2 target position converts to a Vector3 with z of 0, so the tween also moves z
        // to 0.
        StartTweenScale(_TargetSize, _TargetPosition, _OriginalSize, _OriginalPosition, StartCallbackObject, Delay);
    }

    public void ScaleToOriginalSize()
    {
        if (!_HasSetOriginalPositions)
        {
            return;
        }

        StartTweenScale(_OriginalSize, _OriginalPosition, _TargetSize, _TargetPosition, StartCallbackObject, Delay);
    }

    void StartTweenScale(Vector2 targetSize, Vector3 targetPosition, Vector2 previousSize, Vector3 previousPosition, GameObject OnStartCallbackObject = null, float delay = 0)
    {
        // Stops running and pending tweens so a new resize does not compete with the previous one.
        StopAllCoroutines();
        iTween.Stop(gameObject);

        var sizeHashTable = iTween.Hash("to", targetSize, "from", previousSize, "easetype", _EaseType, "onupdate", "SizeTweenUpdate", "delay", delay);
        var positionHashTable = iTween.Hash("to", targetPosition, "from", previousPosition, "easetype", _EaseType, "onupdate", "PositionTweenUpdate", "delay", delay);

        if (_UseSpeed)
        {
            sizeHashTable.Add("speed", _Speed);
            positionHashTable.Add("speed", _Speed);
        }
        else
        {
            sizeHashTable.Add("time", _Time);
            positionHashTable.Add("time", _Time);
        }

        // The start and complete callbacks go on the size tween only, so each fires once per
        // resize rather than twice.
        if (OnStartCallbackObject != null)
        {
            sizeHashTable.Add("onstart", "OnResizedSpriteStart");
            sizeHashTable.Add("onstarttarget", OnStartCallbackObject);
            sizeHashTable.Add("oncomplete", "OnResizedSpriteComplete");
            sizeHashTable.Add("oncompletetarget", OnStartCallbackObject);
        }

        StartCoroutine(DelayStartTween(sizeHashTable, positionHashTable));
    }

    IEnumerator DelayStartTween(Hashtable itweenHash1, Hashtable itweenHash2)
    {
        // Both tweens start together at the end of the frame; a further scale call before then
        // cancels this coroutine.
        yield return new WaitForEndOfFrame();

        iTween.ValueTo(gameObject, itweenHash1);
        iTween.ValueTo(gameObject, itweenHash2);
    }

    void SizeTweenUpdate(Vector2 targetSize)
    {
        // The casts truncate toward zero, so a step of 120.7 by 45.2 sets 120 by 45.
        _InternalWidget.SetDimensions((int)targetSize.x, (int)targetSize.y);
    }

    void PositionTweenUpdate(Vector3 targetPosition)
    {
        transform.localPosition = targetPosition;
    }

    public void Reset()
    {
        StopAllCoroutines();
        iTween.Stop(gameObject);

        if (_HasSetOriginalPositions)
        {
            _InternalWidget.SetDimensions((int)_OriginalSize.x, (int)_OriginalSize.y);
            _InternalWidget.transform.localPosition = _OriginalPosition;
        }
    }
}
