/*
 * Moves a menu from one screen state to another in response to input. The trigger mode picks the
 * source: an item trigger, a back press, a held back press that fills a radial meter, or a start
 * press from any menu control. ChangeToState refuses while the from-state's animation is playing.
 * Otherwise it tells the nearest parent BaseStateManager to change, suspend or resume to the
 * target's type and passes both states to an added AnimatedStateChange. Secondary clips play
 * either way. IsActive, which a delay can clear, and a per-frame flag gate input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenStateChanger : MonoBehaviour
{
	[SerializeField]
	private StateChangeType stateChangeType;
	
	[SerializeField]
	private AnimatedChangeItemState _FromAnimatedState;
	[SerializeField]
	private AnimatedChangeItemState _ToAnimatedState;

	[SerializeField]
	private TriggerScreenAnimation[] _SecondaryAnimations;

    [SerializeField]
    private StateChangeTrigger _StateChangeTrigger = StateChangeTrigger.OnItemTriggered;

    [SerializeField]
    private UISprite _DelayRadialMeter;

	private AnimatedStateChange _AnimatedStateChanger;

    /// <summary>
    /// OnUpdateScreen enumerates this in the back, held-back and start modes, so SetMenuControls
    /// has to run before those updates.
    /// </summary>
    private IEnumerable<IPlayerControl> _MenuControls;
    
    [SerializeField]
    private string SoundClipOnTrigger = "SFX_UISelectOption";

    public bool IsActive
    {
        get { return _IsActive; }
        set { _IsActive = value; }
    }

    private bool _IsActive = true;
    /// <summary>
    /// Cleared by every ChangeToState call and set again at the end of that frame, so at most one
    /// change happens per frame.
    /// </summary>
    private bool _IsActiveFrame = true;

    public bool CanChangeState()
    {
        return _IsActive && _IsActiveFrame;
    }

	private void Awake()
	{
		_AnimatedStateChanger = gameObject.AddComponent<AnimatedStateChange>();
	}

    public void SetMenuControls(IEnumerable<IPlayerControl> menuControls)
    {
        _MenuControls = menuControls;
    }
    
    public void DelayChangeState(float delayTime)
    {
        // Stopping by name cancels any pending delay, so only the latest delay re-enables input;
        // the string form is what lets StopCoroutine find it.
        _IsActive = false;
        StopCoroutine("WaitToDelayState");
        StartCoroutine("WaitToDelayState", delayTime);
    }

    private IEnumerator WaitToDelayState(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        _IsActive = true;
    }

    private void OnUpdateScreen()
    {
	    // Input is also ignored while the platform overlay is on.
	    if (!_IsActive || !_IsActiveFrame || PlatformOverlayController.IsOverlayOn)
            return;

        if (_StateChangeTrigger == StateChangeTrigger.OnExitPress)
        {
            foreach (IPlayerControl control in _MenuControls)
            {
                if (control.CheckBackButton())
                {
                    SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Screenswap");

                    ChangeToState(_ToAnimatedState);
                    break;
                }
            }
        }

        if (_StateChangeTrigger == StateChangeTrigger.OnDelayExitPress)
        {
            // The meter shows the highest hold progress among the controls, so 0.3 and 0.7 give
            // 0.7. If a control completes, the loop stops before comparing its value, and the
            // meter gets the maximum seen so far.
            float radialValue = 0;
            foreach (IPlayerControl control in _MenuControls)
            {
                float currentRadial = 0;
                bool backButtonPressed = control.CheckDelayBackButton(out currentRadial);

                if (backButtonPressed)
                {
                    SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Screenswap");
                    
                    ChangeToState(_ToAnimatedState);
                    break;
                }

                if (currentRadial > radialValue)
                {
                    radialValue = currentRadial;
                }
                    
            }
            SetRadialMeterValue(radialValue);
        }

        if (_StateChangeTrigger == StateChangeTrigger.OnStartPress)
        {
            foreach (IPlayerControl control in _MenuControls)
            {
                if (control.CheckPlayerScreenStart())
                {
                    ChangeToState(_ToAnimatedState);
                    break;
                }
            }
        }
    }

    private void SetRadialMeterValue(float value)
    {
        if (_DelayRadialMeter == null)
        {
            // Without a meter, the hold progress is still computed but not shown.
            return;
        }
        _DelayRadialMeter.fillAmount = value;
    }

    /// <summary>
    /// Unlike OnUpdateScreen, this path does not check IsActive or the per-frame flag.
    /// </summary>
    private void OnItemTriggered()
    {
        if (_StateChangeTrigger == StateChangeTrigger.OnItemTriggered)
        {
            SingletonBase<SFXManager>.Instance.PlaySound(SoundClipOnTrigger);
            ChangeToState(_ToAnimatedState);
        }
    }
    
    private void ChangeToState(AnimatedChangeItemState toStateChange)
	{
		bool canChange = true;

		// The change is blocked only while the from-state's animation is actually playing; any
		// missing link in the chain allows it.
		if (_FromAnimatedState != null && _FromAnimatedState.TargetState != null && _FromAnimatedState.TargetState.animation != null && 
            _FromAnimatedState.TargetState.animation.isPlaying)
		{
			canChange = false;
		}

		if (toStateChange != null && toStateChange.TargetState != null && canChange)
		{
			BaseStateManager manager = NGUITools.FindInParents<BaseStateManager>(gameObject);
			switch (stateChangeType)
			{
				case StateChangeType.Change:
					manager.ChangeState(toStateChange.TargetState.GetType());
					break;
				
				case StateChangeType.Suspend:
					manager.SuspendState(toStateChange.TargetState.GetType());
					break;
				
				case StateChangeType.Resume:
					manager.ResumeState(toStateChange.TargetState.GetType());
					break;
			}

			_AnimatedStateChanger.StartChangeState(manager, _FromAnimatedState, toStateChange);
		}
		
		// Secondary animations play even when the state change was refused.
		if (_SecondaryAnimations != null && _SecondaryAnimations.Length > 0)
		{
			foreach (TriggerScreenAnimation animTrigger in _SecondaryAnimations)
			{
				if (animTrigger != null && animTrigger._AnimationComponent != null && animTrigger._Clip != null)
				{
					animTrigger._AnimationComponent.Play(animTrigger._Clip.name);
				}
			}
		}
	    
        // The per-frame block is set even when nothing changed.
        _IsActiveFrame = false;
        StartCoroutine("DelayedActivate");
	}

    private IEnumerator DelayedActivate()
    {
        yield return new WaitForEndOfFrame();
        _IsActiveFrame = true;
    }
}
