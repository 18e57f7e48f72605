using UnityEngine;

/// <summary>
/// States are components on the manager's object and are looked up by their type name, so each
/// concrete type may appear only once.
/// </summary>
public abstract class BaseState : MonoBehaviour {
    protected BaseStateManager stateManager;

    public BaseStateManager StateManager {
        get { return stateManager; }
        set { stateManager = value; }
    }

    // Used to define any state managers or other variables specific to the state, since states aren't instantiated when
    // the manager is created and we do not want to overload awake
    public void SetStateManager(BaseStateManager stateManager) {
        this.stateManager = stateManager;
    }

    // Do not use the Awake() function. If you do, make sure to call base.Awake(). This is not abstract to make that easier to use
    public virtual void InitializeState() {}

    // Enter the state, used to do clean up of the previous state
    public virtual void Enter() {}

    // Called when the state receives an Update() event from the monobehaviour
    public virtual void UpdateState() {}

    // Called when you are about to leave this state. Use to clean up the current state
    public virtual void Exit() {}

    /// <summary>
    /// Called when another state takes over through SuspendState; this state keeps its data until
    /// it is resumed or exited.
    /// </summary>
    public virtual void Suspended() { }

    /// <summary>
    /// Called instead of Enter when a suspended state comes back through ResumeState.
    /// </summary>
    public virtual void Resumed() { }
}
