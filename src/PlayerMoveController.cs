/*
 * Turns and pushes the player's front rigidbody from an IPlayerControl, scaling each input by the
 * fixed timestep and the TimeController multiplier. ReducePropulsionVelocity throttles forward
 * force: Update then reads the multiplier from _HeartThrobFalloff at the time elapsed since that
 * call, until RestorePropulsionVelocity sets it back to 1.
 */
using UnityEngine;

public class PlayerMoveController : MonoBehaviour {
    [SerializeField]
    GameObject front;
    [SerializeField]
    AnimationCurve _HeartThrobFalloff;

    float _Torque;
    float _Propulsion;

    bool _IsGettingSlowed;
    float _ElapsedTime;
    float _PropulsionMultiplier = 1;

    public void SetForces(float torque, float propulsion) {
        _Torque = torque;
        _Propulsion = propulsion;
    }

    public void ReducePropulsionVelocity() {
        _IsGettingSlowed = true;
        // Restarts the curve at zero on each call.
        _ElapsedTime = 0;
    }

    public void RestorePropulsionVelocity() {
        _IsGettingSlowed = false;
        _PropulsionMultiplier = 1;
    }

    void Update() {
        if (_IsGettingSlowed) {
            _ElapsedTime += Time.deltaTime;
            // Example: half a second after the slowdown starts, the multiplier is the curve's
            // value at 0.5.
            _PropulsionMultiplier = _HeartThrobFalloff.Evaluate(_ElapsedTime);
        }
            
    }

    //Controller passed in so we can have a key bound AI controller!
    public void UpdateController(IPlayerControl playerControl) {
        MovePlayer(playerControl);
    }

    void MovePlayer(IPlayerControl playerControl) {
        //If there is no playerControl, this character is inanimate and can't move
        if (playerControl == null) {
            return;
        }

        float propelAmount;
        // Each check reports through its out value, so propel, left and right can all apply in the
        // same call.
        if (playerControl.CheckPropel(out propelAmount)) {
            Propel(propelAmount);
        }

        float leftAmount;
        if (playerControl.CheckLeft(out leftAmount)) {
            TurnHead(leftAmount);
        }

        float rightAmount;
        if (playerControl.CheckRight(out rightAmount)) {
            TurnHead(rightAmount);
        }
    }

    public void TurnHead(float multiplier) {
        // In slow motion the turning input is multiplied by 1400.
        if (TimeController.Instance.IsInSlowMo())
            multiplier *= 1400;

        Vector3 modifiedTorque = new Vector3(0, 0, _Torque);
        front.rigidbody.AddTorque(modifiedTorque * multiplier * (Time.fixedDeltaTime * TimeController.Instance.TimestepMultipler));
    }

    public void Propel(float multiplier) {
        // Forward force follows the front object's local up, so the push points wherever the head
        // faces.
        front.rigidbody.AddForce(front.transform.up * (_Propulsion * _PropulsionMultiplier) * multiplier * (Time.fixedDeltaTime * TimeController.Instance.TimestepMultipler));
    }
}
