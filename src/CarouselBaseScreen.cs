using System.Collections;
using UnityEngine;

/// <summary>
/// Menu screen built around a CarouselSelector: the menu controls turn the carousel and trigger its
/// icons; once an icon's options are open they drive the option items, continue moves on and back
/// closes the options again.
/// </summary>
public class CarouselBaseScreen : BaseMenuScreen
{
    [SerializeField]
    protected CarouselSelector _Selector;

    [SerializeField]
    private GameObject _Background;

    private bool _AllowResetOfScreen;

    /// <summary>
    /// No input is taken while the carousel waits to be entered, nor once the screen has continued.
    /// </summary>
    private bool _IsInputLocked;

    /// <summary>
    /// Set by the game screens so the next entry puts the carousel back to its start; used once.
    /// </summary>
    public bool AllowResetOfScreen
    {
        get { return _AllowResetOfScreen; }
        set { _AllowResetOfScreen = value; }
    }

    /// <summary>
    /// Without an assigned selector the first one below the screen is used.
    /// </summary>
    public override void InitializeState()
    {
        if (_Selector == null)
        {
            _Selector = GetComponentsInChildren<CarouselSelector>(true)[0];
        }

        _Selector.SetMenuScreen(this);
        base.InitializeState();
    }

    /// <summary>
    /// The carousel is entered a frame later, once its Start has numbered the icons.
    /// </summary>
    public override void Enter()
    {
        _IsInputLocked = true;
        base.Enter();

        StartCoroutine(DelayEnterSelector(_AllowResetOfScreen));
        _AllowResetOfScreen = false;
    }

    private IEnumerator DelayEnterSelector(bool resetMenu)
    {
        yield return null;

        _Selector.Enter(resetMenu);
        _IsInputLocked = false;
    }

    public override void UpdateState()
    {
        if (_IsInputLocked || PlatformOverlayController.IsOverlayOn)
        {
            return;
        }

        if (_Selector.IsInOptionsSelection)
        {
            UpdateOptions();
        }
        else
        {
            UpdateCarousel();
        }
    }

    /// <summary>
    /// Back only closes the options, so it never reaches ExitStatePressed or the changers here.
    /// </summary>
    private void UpdateOptions()
    {
        if (IsMenuButtonPressed(control => control.CheckBackButton()))
        {
            SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Screenswap");
            _Selector.LeaveModeOptionsSelect();
            return;
        }

        bool continuePressed = !_Selector.IsAnimating && IsMenuButtonPressed(control => control.CheckContinueButton());

        base.UpdateState();

        if (continuePressed && !_IsInputLocked)
        {
            ContinueToNextScreen();
        }
    }

    /// <summary>
    /// An icon triggered this frame opens its options, and the menu waits for the next frame.
    /// </summary>
    private void UpdateCarousel()
    {
        foreach (IPlayerControl control in menuControls)
        {
            float amount = 0.0f;
            if (control.CheckMenuHorizontalAxis(out amount) && Mathf.Abs(amount) > 0.75f)
            {
                _Selector.OnSelect(amount > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
                break;
            }
        }

        _Selector.UpdateSelector(menuControls);

        if (!_Selector.IsInOptionsSelection && !_IsInputLocked)
        {
            base.UpdateState();
        }
    }

    public virtual void ContinueToNextScreen()
    {
        _IsInputLocked = true;
    }

    public void SetBackgroundState(bool isEnabled)
    {
        if (_Background == null)
        {
            return;
        }

        _Background.SetActive(isEnabled);
    }
}
