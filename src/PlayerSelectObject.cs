/*
 * Drives one player-select slot: while enabled, with a registered control and no platform overlay
 * showing, Update polls that control each frame to join or leave, registering it with
 * PlayerControlManager and switching the slot between its waiting and ready looks. Moving from
 * waiting to ready plays a UI shake, particle burst, impact sound and a one-second lightning fade.
 * The control-type icons are shown one at a time.
 */
using System;
using UnityEngine;

public class PlayerSelectObject : MonoBehaviour, IComparable<PlayerSelectObject> {
	public UISprite waitingUI;
	public UISprite readyUI;
	public UISprite arrowControlUI;
	public UISprite wasdControlUI;
	public UISprite gamepadControlUI;
	public UISprite touchControlUI;
	public ParticleSystem particleEffect;
	public GameObject LightningBolt;
	private bool IsEnabled;
	private IPlayerControl playerControl;

	void Start(){
		SetToWaiting();
		
		HideAllControls();
	}
	
	/// <summary>
	/// Start and OnEnable both reset the look, so a re-enabled slot shows as waiting with no
	/// control icon.
	/// </summary>
	void OnEnable(){
		SetToWaiting();

		HideAllControls();
	}

	public void SetIsEnabled(bool setEnable) {
		IsEnabled = setEnable;
	}
	
	public void RegisterPlayerControl(IPlayerControl playerControl){
		this.playerControl = playerControl;
	}
	
	void Update(){
		// All three conditions must hold; without a registered control, or with IsEnabled false,
		// the slot ignores input.
		if(playerControl != null && IsEnabled && !PlatformOverlayController.IsOverlayOn) {
			Debug.Log("Made it into PlayerSelectObject.Update() check");
			if(playerControl.CheckPlayerScreenAdd()) {
				// -1 is passed as the slot index; the join check comes before the leave check, so
				// a frame reporting both only joins.
				PlayerControlManager.AddNewPlayerControl(playerControl, -1);
				SetToReady();
				
				// Only gamepads get an icon here; the other icons change only through the SetTo
				// methods.
				if(playerControl.ControllerType == AssignedControlType.GamePad){
					SetToGamepad();
				}
				
			} else if(playerControl.CheckPlayerScreenRemove()) {
				PlayerControlManager.RemovePlayerControl(playerControl);
				SetToWaiting();
				HideAllControls();
			}
		}
	}
	
	public void SetToWaiting(){
		if(waitingUI != null){
			if(particleEffect != null){
				particleEffect.Clear();
			}
			NGUITools.SetActive(waitingUI.gameObject, true);
		}
		
		if(readyUI != null){
			NGUITools.SetActive(readyUI.gameObject, false);
		}
	}
	
	public void SetToReady(){
		if(waitingUI != null){
			NGUITools.SetActive(waitingUI.gameObject, false);
		}
		
		if(readyUI != null){
			// The effects fire only on the change from waiting to ready; when readyUI is already
			// active, a repeat call just keeps it shown.
			if(particleEffect != null && !NGUITools.GetActive(readyUI.gameObject)) {
				CameraController.Instance.ShakeUI();
				particleEffect.Clear();
				NGUITools.SetActive(particleEffect.gameObject, true);
				if(particleEffect != null){
					particleEffect.Emit(33);
				}
				SFXManager.Instance.PlaySound("SFX_Impact", 1f, false);
				
				if(LightningBolt != null){
					LightningBolt.SetActive(true);
					// iTween calls UpdateBoltFade by name on each update with values running from
					// 1 to 0 over one second, so renaming that method stops the fade.
					iTween.ValueTo(this.gameObject,iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1f, "easetype","EaseOutCirc", "onupdate", "UpdateBoltFade"));
				}
			}
			
			NGUITools.SetActive(readyUI.gameObject, true);
		}		
	}

	void UpdateBoltFade(float _CurrentValue){
		// Iterates only the bolt's direct children, each of which needs a UISprite.
		foreach(Transform trans in LightningBolt.transform){
			trans.gameObject.GetComponent<UISprite>().alpha = _CurrentValue;
		}
	}
	
	public void SetToArrow(){
		SetActiveControl(arrowControlUI);
	}
	
	public void SetToWASD(){
		SetActiveControl(wasdControlUI);
	}
	
	public void SetToGamepad(){
		SetActiveControl(gamepadControlUI);
	}
	
	public void SetToTouch() {
		SetActiveControl(touchControlUI);
	}
	
	/// <summary>
	/// Hides the icons other than the target and shows the target; passing null hides all four.
	/// </summary>
	private void SetActiveControl(UISprite targetControlSprite) {
		if(arrowControlUI != null && arrowControlUI != targetControlSprite) {
			NGUITools.SetActive(arrowControlUI.gameObject, false);
		}
		
		if(wasdControlUI != null && wasdControlUI != targetControlSprite) {
			NGUITools.SetActive(wasdControlUI.gameObject, false);
		}
		
		if(gamepadControlUI != null && gamepadControlUI != targetControlSprite) {
			NGUITools.SetActive(gamepadControlUI.gameObject, false);
		}
		
		if(touchControlUI != null && touchControlUI != targetControlSprite) {
			NGUITools.SetActive(touchControlUI.gameObject, false);
		}
		
		if(targetControlSprite != null) {
			NGUITools.SetActive(targetControlSprite.gameObject, true);
		}
	}
	
	public void HideAllControls(){
		if(LightningBolt != null){
			LightningBolt.SetActive(false);
		}
		
		if(arrowControlUI != null){
			NGUITools.SetActive(arrowControlUI.gameObject, false);
		}
		
		if(wasdControlUI != null){
			NGUITools.SetActive(wasdControlUI.gameObject, false);
		}
		
		if(gamepadControlUI != null){
			NGUITools.SetActive(gamepadControlUI.gameObject, false);
		}
		
		if(touchControlUI != null){
			NGUITools.SetActive(touchControlUI.gameObject, false);
		}
	}	

	/// <summary>
	/// Orders slots by GameObject name.
	/// </summary>
	public int CompareTo(PlayerSelectObject other) {
		return name.CompareTo(other.name);
	}
}
