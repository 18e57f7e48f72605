/*
 * Shows the match type's intro text with an elastic pop-in. After Delay it scales the text to
 * outroScaleTo while fading it out. Hide cancels a pending outro and restores full alpha and unit
 * scale. The widget is looked up lazily in both entry points, so either may be called first.
 */
using UnityEngine;
using System.Collections;

public class PierceText : MonoBehaviour 
{
    [SerializeField]
    private float Delay;
    [SerializeField]
    private float hideTime;
    [SerializeField]
    private float showTime;
    [SerializeField]
    private iTween.EaseType outroEaseType = iTween.EaseType.easeOutExpo;
    [SerializeField]
    private Vector3 outroScaleTo;
    [SerializeField]
    private bool isSecondaryIntroText;

    private UIWidget widget;

    public void Hide()
    {
        if(widget == null)
            widget = GetComponent<UIWidget>();

        gameObject.SetActive(false);
        transform.localScale = Vector3.one;       

        // StopCoroutine with a name only stops coroutines started by name, which is why
        // PierceTextComplete starts the outro with the string overload.
        StopCoroutine("CRDelayedPierceTextOutro");

        widget.alpha = 1f;
    }

    public void ShowPierceText()
    {       
        if(widget == null)
            widget = GetComponent<UIWidget>();

        widget.alpha = 1f;
        transform.localScale = Vector3.one;

        SetLocalizationValue();

        NGUITools.SetActive(gameObject, true);

        // ScaleFrom animates from 1.5 times the current scale back to the current scale, ignoring
        // Time.timeScale so it plays even when time is scaled to zero.
        iTween.ScaleFrom(this.gameObject,
                            iTween.Hash("scale", transform.localScale * 1.5f,
                            "time", showTime,
                            "easetype", iTween.EaseType.easeOutElastic,
                            "oncomplete", "PierceTextComplete",
                            "oncompletetarget", gameObject,
                            "ignoretimescale", true));
    }

    private void SetLocalizationValue()
    {
        UILocalize localization = GetComponent<UILocalize>();

        if (isSecondaryIntroText)
        {
            localization.key = MatchTypeController.CurrentMatchType.GetSecondaryIntroText();
        }
        else
        {
            localization.key = MatchTypeController.CurrentMatchType.GetIntroText();
        }
    }

    private void PierceTextComplete()
    {
        StartCoroutine("CRDelayedPierceTextOutro");
    }

    private IEnumerator CRDelayedPierceTextOutro()
    {         
        // WaitForSeconds uses scaled time, unlike the tweens, so with Time.timeScale at 0 the
        // outro waits until time resumes.
        yield return new WaitForSeconds(Delay);

        iTween.ScaleTo(this.gameObject,
                            iTween.Hash("scale", outroScaleTo,
                            "time", hideTime,
                            "easetype", outroEaseType,
                            "ignoretimescale", true,
                            "oncomplete", "ScaleDownComplete"));

        // The fade runs for the same hideTime as the scale tween, so both finish together.
        iTween.ValueTo(this.gameObject,
                            iTween.Hash("from", 1f,
                            "to", 0f,
                            "time", hideTime,
                            "ignoretimescale", true,
                            "onupdate", "ChangeAlpha"));
    }

    private void ChangeAlpha(float alphaAmount)
    {
        widget.alpha = alphaAmount;
    }

    private void ScaleDownComplete()
    {

    }
}
