/*
 * Turns mouse input into heart objects dropped onto a level backdrop during a match. Each frame a
 * press is sphere-cast from the camera. If it hits a collider tagged as background while the power
 * controller has power, a heart is created there. While that heart is in its spawn state, the
 * cursor's backdrop hit point drives its position and a release is passed on to it; otherwise
 * power recovers. StartMatch must run before input is read because it supplies the camera for
 * every ray, and EndMatch destroys an unfinished heart.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeartDropPlayer : MonoBehaviour {
    [SerializeField] private HeartDropObject _HeartObject;
    [SerializeField] private LayerMask _SpawnDampeningMask;

    private HeartDropPowerController _PowerController;
    private HeartDropObject _SpawningObject;
    private IHeartDropControl _PlayerControl;
    private Camera _CurrentCamera;

    [SerializeField] private float _SphereRadius = 1;

    private List<Vector3> _HitPositions = new List<Vector3>();

    public event System.Action<HeartDropObject> HeartSpawned;
    public event System.Action<HeartDropObject> HeartActiveStateFinished;
    
    private void Awake() {
        this._PowerController = this.GetComponent<HeartDropPowerController>();
        
        SetPlayerControl();
    }

    /// <summary>
    /// Always installs mouse control. CheckForPlayerInput does nothing while no control is set.
    /// </summary>
    public void SetPlayerControl() {
        this._PlayerControl = new MouseHeartDropControl();
    }

    public void StartMatch() {
        this.SetPlayerState (true);

        SetupCamera ();
        ResetPowerController ();
    }

    private void ResetPowerController() {
        this._PowerController.Reset ();
    }

    private void SetupCamera() {
        this._CurrentCamera = SingletonBase<LevelManager>.Instance.CurrentLevel.StaticCamera;
    }

    /// <summary>
    /// The unfinished heart is taken out of the level's points of interest before it is destroyed,
    /// so that list no longer holds it.
    /// </summary>
    public void EndMatch() {
        SetPlayerState (false);
        this._CurrentCamera = null;
        if (this._SpawningObject != null) {
            SingletonBase<LevelManager>.Instance.CurrentLevel.PointsOfInterest.Remove(_SpawningObject.gameObject);
            Destroy (_SpawningObject.gameObject);
            _SpawningObject = null;
        }
    }
	
    void Update () {
        CheckForPlayerInput ();
    }

    private void CheckForPlayerInput() {
        if (this._PlayerControl == null) {
            return;
        }

        // The press check runs first, so the state check below already sees a heart created this
        // frame.
        CheckForInitialTouch ();

        if (CurrentSpawningState<HeartDropObjectSpawnState> ()) {
            SpawningHeartLogic ();
        } else {
            // Power recovers only while no heart is in its spawn state, which includes having no
            // heart at all.
            this._PowerController.RestorePowerOverTime();
        }
    }

    private void SpawningHeartLogic() {
        Vector3 hitPosition = GetHitPosition ();

        // Example: a heart at (2, 3, 5) and a backdrop hit at (6, 3, 0) give a target of (6, 3, 5)
        // and a direction of (4, 0, 0). The blocking ray therefore stays in the heart's depth
        // plane.
        Vector3 positionAsIfOnSamePlaneAsObject = new Vector3 (hitPosition.x, hitPosition.y, this._SpawningObject.transform.position.z);
        Vector3 directionToTarget = positionAsIfOnSamePlaneAsObject - this._SpawningObject.transform.position;
        
        RaycastHit hit;
        float distanceToOtherObject = 0;
        bool otherObjectIsInTheWay = false;

        // Finds the nearest collider on the dampening layers in that direction within 1000 units.
        // Its distance and a flag go to the heart.
        if (Physics.Raycast(_SpawningObject.transform.position, directionToTarget, out hit, 1000f, _SpawnDampeningMask)) {
            distanceToOtherObject = hit.distance;
            otherObjectIsInTheWay = true;
        }

        if (this._SpawningObject != null) {
            this._SpawningObject.UpdatePosition(hitPosition, otherObjectIsInTheWay, distanceToOtherObject);
        }
        
        // A release only reaches the heart during its spawn state, because this method runs only
        // then.
        if (_PlayerControl.GetTouchUp () && this._SpawningObject != null) {
            this._SpawningObject.TouchUpEvent ();
        }
    }

    private void EndSpawn() {
        if (_SpawningObject == null) {
            return;
        }

        _SpawningObject.EndSpawnEvent ();

        _SpawningObject = null;
    }

    private void CheckForInitialTouch() {
        Vector3 targetPosition;

        // The && chain stops early: nothing is cast without a press, and power is checked only
        // after a backdrop hit. targetPosition is therefore used only when TryHitBackdrop returned
        // true.
        if (this._PlayerControl.GetTouchDown () && TryHitBackdrop(out targetPosition) && this._PowerController.HasPower) {
            SpawnNewObject (targetPosition);
        }
    }

    /// <summary>
    /// Subscribed to the heart's SpawnComplete event. It only drops this reference and leaves the
    /// heart alive, so the spawn logic and EndMatch stop treating it as current.
    /// </summary>
    private void StopSpawning() {
        this._SpawningObject = null;
    }

    private void ActiveStateFinished(HeartDropObject heartDropObject) {
        if (this.HeartActiveStateFinished != null) {
            this.HeartActiveStateFinished( heartDropObject);
        }
    }

    private void SpawnNewObject(Vector3 targetPosition) {
        if (_HeartObject == null) {
            Debug.LogError ("No Heart Object attached to this gameobject", gameObject);
            return;
        }
			
        // Depth is forced to 0, so every heart starts on the z = 0 plane whatever the backdrop's
        // depth.
        Vector3 spawnTarget = new Vector3 (targetPosition.x, targetPosition.y, 0f);

        _SpawningObject = Instantiate (_HeartObject, spawnTarget, Quaternion.identity) as HeartDropObject ;
        _SpawningObject.Initialize(_PowerController);

        // The end of the heart's active state is re-raised to this class's listeners through
        // ActiveStateFinished.
        _SpawningObject.SpawnComplete += StopSpawning;
        _SpawningObject.HeartActiveStateFinished += ActiveStateFinished;

        if (HeartSpawned != null) {
            HeartSpawned(_SpawningObject);
        }
    }

    /// <summary>
    /// Only the nearest sphere-cast hit counts. If its collider is not tagged as background, the
    /// press is ignored even when the backdrop lies behind it.
    /// </summary>
    private bool TryHitBackdrop(out Vector3 hitPosition) {
        Vector3 touchPosition = _PlayerControl.GetTouchPosition ();
        Ray ray = _CurrentCamera.ScreenPointToRay(touchPosition);//make sure the ray shoots past the bg.
        RaycastHit hitInfo;
        
        if (Physics.SphereCast(ray, _SphereRadius, out hitInfo, 1000f, GetLayerMask())) {
            _HitPositions.Add(hitInfo.point);
            if (hitInfo.collider.CompareTag("HeartDropBackground")) {
                hitPosition = hitInfo.point;
                return true;
            }
        }

        hitPosition = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Unlike TryHitBackdrop, this takes every hit along the ray and returns the first
    /// background-tagged one in the array, so objects in front do not block dragging. With no
    /// background hit it returns the world origin.
    /// </summary>
    private Vector3 GetHitPosition() {
        Vector3 touchPosition = _PlayerControl.GetTouchPosition ();
        Ray ray = _CurrentCamera.ScreenPointToRay(touchPosition);//make sure the ray shoots past the bg.
        RaycastHit[] hits = Physics.SphereCastAll(ray, _SphereRadius, 1000f, GetLayerMask());

        foreach (var hit in hits) {
            _HitPositions.Add(hit.point);
            if (hit.collider.CompareTag("HeartDropBackground")) {
                return hit.point;
            }
        }

        return Vector3.zero;
    }

    public void SetPlayerState(bool state){
        this.gameObject.SetActive (state);
    }
    
    /// <summary>
    /// Returns false when no heart is tracked, so callers need no null check.
    /// </summary>
    private bool CurrentSpawningState<T> () where T : HeartDropObjectBaseState {
        if (this._SpawningObject == null) {
            return false;
        }

        return _SpawningObject.IsInCurrentState<T> ();
    }

    void OnGUI () {
        _PowerController.OnGUI ();
    }

    #region Mask Functions
    /// <summary>
    /// Builds a mask of every layer except the one named AINodeLayer.
    /// </summary>
    private LayerMask GetLayerMask() {
        return RemoveFromMask(~0, "AINodeLayer");
    }

    /// <summary>
    /// By De Morgan's law this equals original &amp; ~(1 &lt;&lt; layer). Example: all bits set and
    /// layer 8 give a mask with every bit except bit 8.
    /// </summary>
    private LayerMask RemoveFromMask(LayerMask original, string layerName) {
        LayerMask invertedOriginal = ~original;
        return ~(invertedOriginal | (1 << LayerMask.NameToLayer(layerName)));
    }
    #endregion
}
