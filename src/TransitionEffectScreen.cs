/*
 * Full-screen transition driven by a shader _Scale float. FadeOut tweens it from 1 to 202 to cover
 * the screen and pops the loading object in after a delay. FadeIn tweens it from 202 back to 1 and
 * shrinks the loading object. Completion goes to a named method on a caller object; the Action
 * overloads route through their own handlers to one stored action, which any later Action fade
 * replaces. After a fade in, a countdown hides the texture and loading object.
 */
using UnityEngine;
using System;
using System.Collections;

public class TransitionEffectScreen : SingletonBase<TransitionEffectScreen>
{
	public float timeToTransition;
	public GameObject loadingObject;
	[Range(0f,202f)]
	public float ScaleTest = 0f;
	
	private float disableTimer = 0f;
	private Vector3 originalLoadingScale;
	private Action onFadeCompleteAction = null;

	private const float loadScaleTime = 0.45f;
	
	private void Start ()
	{	
		// The loading object's configured scale is stored, then it starts at zero and inactive.
		originalLoadingScale = loadingObject.transform.localScale;
		loadingObject.transform.localScale = Vector3.zero;
		SetLoadingObjectState(false);
	}

	public void FadeIn(Action onFadeInAction = null)
	{
		onFadeCompleteAction = onFadeInAction;
		FadeIn(gameObject, "FadeInComplete");
	}
	
	public void FadeIn(GameObject callerObj, string callbackMethod = "FadeInComplete")
	{
		StartTweensIn(callerObj, callbackMethod);
		// Hides 1.1 s after the tween should end; for example, a transition time of 0.5 gives 1.6
		// s.
		disableTimer = timeToTransition + 1.1f;
	}
	
	void StartTweensIn(GameObject callerObj, string callbackMethod)
	{
		var hash = iTween.Hash("to", 1f, "from", 202f, "easetype", iTween.EaseType.easeOutQuint);
		StartBackgroundTween(hash, callerObj, callbackMethod);
		StartCoroutine(DelayLoadingTweenIn());
	}
	
	IEnumerator DelayLoadingTweenIn()
	{
		ResetLoadingTween();

		yield return new WaitForEndOfFrame();
		var loadHash = GetLoadingTweenInfo(0f, iTween.EaseType.easeInBack, Vector3.zero);
		iTween.ScaleTo(loadingObject, loadHash);
	}

	public void FadeOut(Action onFadeOutAction = null)
	{
		onFadeCompleteAction = onFadeOutAction;
		FadeOut(gameObject, "FadeOutComplete");
	}
	
	public void FadeOut(GameObject callerObj, string callbackMethod = "FadeOutComplete")
	{
		// The texture must be enabled before the tween starts, or the covering fade would not be
		// drawn; a hide timer left from a fade in must not uncover it.
		disableTimer = 0f;
		SetRendererState(true);
		StartTweensOut(callerObj, callbackMethod);
	}
	
	void StartTweensOut(GameObject callerObj, string callbackMethod)
	{
		var hash = iTween.Hash("to", 202f, "from", 1f, "easetype", iTween.EaseType.easeInQuint);
		StartBackgroundTween(hash, callerObj, callbackMethod);
		SetLoadingObjectState(true);
		StartCoroutine(DelayLoadingTweenOut());
	}
	
	IEnumerator DelayLoadingTweenOut()
	{
		ResetLoadingTween();
		
		yield return new WaitForEndOfFrame();
		// A transition time of 1 delays the pop by 0.8 s, close to the end of the covering tween.
		var loadHash = GetLoadingTweenInfo(timeToTransition * 0.8f, iTween.EaseType.easeOutBack, originalLoadingScale);
		iTween.ScaleTo(loadingObject, loadHash);
	}
	
	void StartBackgroundTween(Hashtable otherHash, GameObject callerObj, string callbackMethod)
	{
		// Stopping first lets a new fade replace one still running. Keys merged from the other
		// hash must not repeat the base keys, or Hashtable.Add throws.
		iTween.Stop(gameObject);
		var hash = iTween.Hash("time", timeToTransition, 
			"onupdate", "UpdateTransition", 
			"ignoretimescale", true, 
			"oncomplete", callbackMethod, 
			"oncompletetarget", callerObj);
		
		foreach (DictionaryEntry item in otherHash) {
			hash.Add(item.Key, item.Value);
		}
		iTween.ValueTo(gameObject, hash);
	}
	
	Hashtable GetLoadingTweenInfo(float delay, iTween.EaseType easeType, Vector3 scaleValue)
	{
		var hash = iTween.Hash("name", "ScaleLoad", 
			"scale", scaleValue, 
			"time", loadScaleTime, 
			"ignoretimescale", true);
		hash.Add("easetype", easeType);
		// A zero delay leaves the key out of the hash entirely.
		if (!Mathf.Approximately(delay, 0f)) {
			hash.Add("delay", delay);
		}
		return hash;
	}
	
	private void ResetLoadingTween()
	{
		iTween.StopByName(loadingObject, "ScaleLoad");
	}

	void FadeOutComplete()
	{
		FadeCompleted();
	}
	
	void FadeInComplete()
	{
		FadeCompleted();
	}

	void FadeCompleted()
	{
		if (null != onFadeCompleteAction) {
			onFadeCompleteAction();
		}
	}
	
	/// <summary>
	/// Shows the fully covered state at once, with no tween and no callback; it stays covered until
	/// a FadeIn.
	/// </summary>
	public void JumpToFadedOut()
	{
		SetRendererState(true);
		SetScaleValue(202f);
		
		disableTimer = 0f;
	}
	
	void UpdateTransition(float _newVal)
	{
		SetScaleValue(_newVal);
	}

	private void SetScaleValue(float targetValue)
	{
		// The value is also written to the draw call's dynamic material when present, so rendering
		// picks it up.
		UITexture texture = this.GetComponent<UITexture>();
		if (null != texture) {
			texture.material.SetFloat("_Scale", targetValue);
			if (null != texture.drawCall && texture.drawCall.dynamicMaterial != null) {
				texture.drawCall.dynamicMaterial.SetFloat("_Scale", targetValue);
			}
		}
	}
	
	void Update()
	{
		// Counts down only while positive; FadeOut and JumpToFadedOut zero it so the covered
		// screen stays drawn.
		if (disableTimer > 0f) {
			disableTimer -= Time.deltaTime;
			
			if (disableTimer <= 0f) {
				SetLoadingObjectState(false);
				SetRendererState(false);
			}
		}
	}

	private void SetRendererState(bool isEnabled)
	{
		GetComponent<UITexture>().enabled = isEnabled;
	}

	private void SetLoadingObjectState(bool isEnabled)
	{
		loadingObject.SetActive(isEnabled);
	}
}
