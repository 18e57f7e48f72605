/*
 * Limits hazard hits to one per second. CanPlayerHitHazard returns true while the window is open,
 * and one fixed update later it closes the window and starts a one-second timer whose end reopens
 * it.
 */
using UnityEngine;
using System.Collections;

public class PlayerHazardDelayController : MonoBehaviour {
    IndependentTimer _DelayTimer;
    bool _CanHitHazard = true;

    public bool CanHitHazard {
        get { return _CanHitHazard; }
    }

    void Awake() {
        _DelayTimer = gameObject.AddComponent<IndependentTimer>();
        _DelayTimer.TimerFinished += DelayTimerFinished;
    }

    void DelayTimerFinished() {
        _CanHitHazard = true;
    }

    public bool CanPlayerHitHazard() {
        if (_CanHitHazard) {
            // Further calls before that fixed update still return true and restart the delay.
            StopAllCoroutines();
            StartCoroutine(DelayStartTimer());
            return true;
        }
        return false;
    }

    IEnumerator DelayStartTimer() {
        yield return new WaitForFixedUpdate();
        _DelayTimer.StartTimer(1);
        _CanHitHazard = false;
    }
}
