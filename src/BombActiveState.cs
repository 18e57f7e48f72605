/*
 * Runs a thrown bomb's live phase. Enter plays the throw sounds and starts a lifespan timer, then
 * hands the rigidbody to physics with a capped launch speed and scales the model's lava over the
 * same lifespan. When the timer fires, the state reports itself finished, and pausing is passed on
 * to the timer.
 */
using UnityEngine;

public class BombActiveState : BombBaseState, IPausable
{
    [SerializeField]
    private PhysicMaterial _PhsysicsMaterial = null;

    IndependentTimer _LifeSpanTimer = null;
    [SerializeField]
    private float _LifeSpan = 1.0f;
    [SerializeField]
    private float _MaxLaunchSpeed = 10.0f;

    #region BombBaseState methods
    public override void InitializeState()
    {
        // The timer is created once here, so InitializeState must run before Enter or OnPause use
        // it.
        _LifeSpanTimer = gameObject.AddComponent<IndependentTimer>();
        _LifeSpanTimer.TimerFinished += LifeSpanFinished;
        base.InitializeState();
    }

    public override void Enter()
    {
        SingletonBase<SFXManager>.Instance.PlayBombThrow();
        SingletonBase<SFXManager>.Instance.PlayBombThrowVoice();
        _LifeSpanTimer.StartTimer(_LifeSpan);
        StartPhysics();
        ScaleBombModelLava();
        base.Enter();
    }
    #endregion BombBaseState methods

    #region private methods

    private void ScaleBombModelLava()
    {
        BombModelController bombModel = GetComponentInChildren<BombModelController>();

        if (bombModel == null)
            return;

        bombModel.ScaleUpLava(_LifeSpan);
    }

    private void StartPhysics()
    {
        _RigidBody.useGravity = true;
        _RigidBody.isKinematic = false;
        LimitVelocity();
        collider.enabled = true;
        collider.material = _PhsysicsMaterial;
    }

    private void LimitVelocity()
    {
        // Squared magnitudes avoid a square root. With a maximum of 10, a speed of 12 (144 > 100)
        // is scaled down to 10 and keeps its direction.
        if (_RigidBody.velocity.sqrMagnitude > _MaxLaunchSpeed * _MaxLaunchSpeed)
            _RigidBody.velocity = Vector3.ClampMagnitude(_RigidBody.velocity, _MaxLaunchSpeed);
    }

    private void LifeSpanFinished()
    {
        StateFinished(BombState.Active);
    }
    #endregion private methods

    #region IPausable
    public void OnPause(bool isPaused)
    {
        _LifeSpanTimer.OnPause(isPaused);
    }
    #endregion IPausable
}
