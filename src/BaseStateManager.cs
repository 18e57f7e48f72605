/*
 * Runs a state machine over BaseState components. SetStates registers each state under its runtime
 * type name, and Update forwards frames to the current state unless it is paused. The change,
 * suspend and resume calls then swap which state is current. ChangeState is deferred by a
 * coroutine to the end of the frame and first exits any parked suspended state. SuspendState and
 * ResumeState act immediately. A suspended state has received Suspended() instead of Exit() and
 * stays parked until ResumeState or the next deferred change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public abstract class BaseStateManager : MonoBehaviour {
    protected BaseState currentState;
    protected BaseState previousState;

    /// <summary>
    /// The state that was current when SuspendState ran. ResumeState clears it, and the next
    /// deferred change exits it.
    /// </summary>
    private BaseState suspendedState;

    /// <summary>
    /// Seconds added from Time.deltaTime since the last completed ChangeState. It keeps counting
    /// while paused, and SuspendState and ResumeState do not reset it.
    /// </summary>
    private float totalTimeInState;
    public float TotalTimeInState {
        get { return totalTimeInState; }
    }

    /// <summary>
    /// Keyed by the short runtime type name, with no namespace. The Type and generic overloads find
    /// only the exact concrete class, and two state classes with the same short name cannot both be
    /// registered.
    /// </summary>
    protected Dictionary<string, BaseState> stateCollection;
	private string strCurrentState;

    private bool _IsCurrentStatePaused;
    public bool IsCurrentStatePaused {
        get { return _IsCurrentStatePaused; } 
        set { _IsCurrentStatePaused = value; }
    }

    protected virtual void Start() {
    }

    protected void SetStates(BaseState[] _inStates) {
        SetStates(new List<BaseState>(_inStates));
    }

    /// <summary>
    /// Rebuilds the collection from scratch. For each state it activates the GameObject, registers
    /// it, calls InitializeState, and only then assigns this manager, so StateManager is not yet
    /// set by this loop while InitializeState runs. Dictionary.Add throws ArgumentException on a
    /// duplicate type name. No state becomes current here.
    /// </summary>
    protected void SetStates(List<BaseState> _inStates) {
        // NOTE: All states must be added to the master gameobject before instantiating the state manager. Hyperbole? Yes, but it's the SHORTEST section of code mentioning it.
        stateCollection = new Dictionary<string, BaseState>();

        // Add all of the set states to the state collection
        int i = 0;
        foreach(BaseState state in _inStates) {
            NGUITools.SetActive(state.gameObject, true);
            string _stateName = state.GetType().Name;

            stateCollection.Add(_stateName, state);
            state.InitializeState();
            state.SetStateManager(this);

            i++;
        }
    }

    protected virtual void Update() {
        UpdateState();
    }

    private void UpdateState() { 
        // This runs before the pause check, so paused time still counts toward TotalTimeInState.
        totalTimeInState += Time.deltaTime;

        if(currentState != null && !_IsCurrentStatePaused) {
            currentState.UpdateState();
        }
    }

    public string GetCurrentStateName() {
        return strCurrentState;
    }

    public void ChangeState<T>() where T : BaseState {
        ChangeState(typeof(T));
    }

    public void ChangeState(Type stateType) {
        ChangeState(stateType.Name);
    }

    public void ChangeState(string _strNewState) {
        ChangeState(_strNewState, false);
    }

    /// <summary>
    /// Every ChangeState overload ends here. The switch is only scheduled, so until the end of the
    /// frame currentState and GetCurrentStateName still report the old state.
    /// </summary>
    public void ChangeState(string _strNewState, bool _forceChanges) {
        StartCoroutine(WaitForChangeState(_strNewState, _forceChanges));
    }

    public void SuspendState(Type type) {
        SuspendState(type.Name);
    }

    public void SuspendState<T>() where T : BaseState {
        SuspendState(typeof(T));
    }

    /// <summary>
    /// Switches at once without exiting the old state. For example, with A current,
    /// SuspendState&lt;B&gt;() calls A.Suspended(), then B.Enter() through StartNextState, leaving
    /// B current and A parked. The timer is not reset.
    /// </summary>
    public void SuspendState(string typeName) {
        BaseState _foundState;

        if(stateCollection.TryGetValue(typeName, out _foundState)) {
            
            // Suspending the current state does nothing; with no current state there is nothing
            // to suspend.
            if(_foundState != currentState) {
                suspendedState = currentState;
                if(suspendedState != null) {
                    suspendedState.Suspended();
                }

                currentState = _foundState;
                strCurrentState = typeName;
				StartNextState();
            }
        }
        else {
            Debug.LogWarning("There was no state named (" + typeName + "). Make sure it was added to the collection and named properly");
        }
    }
    
    public void ResumeState(Type type) {
        ResumeState(type.Name);
    }

    public void ResumeState<T>() where T : BaseState {
        ResumeState(typeof(T));
    }

    /// <summary>
    /// Resumes by name at once, and the named state need not be the parked one. The parked
    /// reference is dropped, the current state gets Exit(), and the named state gets Resumed()
    /// rather than Enter(). Continuing the example, ResumeState&lt;A&gt;() calls B.Exit() then
    /// A.Resumed(). If the named state is already current, only the parked reference is cleared.
    /// </summary>
    public void ResumeState(string typeName) {
        BaseState _foundState;

        if(stateCollection.TryGetValue(typeName, out _foundState)) {
            suspendedState = null;
            
            if(_foundState != currentState) {
                if(currentState != null) {
                    currentState.Exit();
                }

                _foundState.Resumed();
                currentState = _foundState;
                strCurrentState = typeName;
            }
        }
        else {
            Debug.LogWarning("There was no state named (" + typeName + "). Make sure it was added to the collection and named properly");
        }
    }

    IEnumerator WaitForChangeState(string _strNewState, bool _forceChanges) {
        // Waits until after this frame's Update, so the current state finishes its frame before
        // Exit.
        yield return new WaitForEndOfFrame();
        
        BaseState _foundState;

        // Runs even when the requested name later turns out to be unknown. The parked state is
        // fetched again by its type name, so only a registered state is exited.
        if(suspendedState != null) {
            if(stateCollection.TryGetValue(suspendedState.GetType().Name, out _foundState)) {
                _foundState.Exit();
                suspendedState = null;
            }
        }

        if(stateCollection.TryGetValue(_strNewState, out _foundState)) {
            // With _forceChanges, the current state can be re-entered: Exit() then Enter() run on
            // the same instance and the timer resets.
            if(_forceChanges || _foundState != currentState) {
                if(currentState != null) {
                    currentState.Exit();
                }
                
                currentState = _foundState;
                strCurrentState = _strNewState;
                StartNextState();
                totalTimeInState = 0.0f;
            }
        }
        else {
            Debug.LogWarning("There was no state named (" + _strNewState + "). Make sure it was added to the collection and named properly");
        }
    }

    /// <summary>
    /// Called by SuspendState and the deferred change, but not by ResumeState. currentState and
    /// strCurrentState are already set when it runs.
    /// </summary>
    protected virtual void StartNextState() {
        currentState.Enter();
    }
}
