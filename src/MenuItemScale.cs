/*
 * Scales a menu item up when highlighted and back when unhighlighted using iTween, with each
 * direction's target, easing and timing set in the inspector through iTweenScaleOptions. Awake
 * records the starting scale and, by default, makes it the unhighlight target so the item returns
 * to its authored size.
 */
using UnityEngine;
using System.Collections;

public class MenuItemScale : MonoBehaviour 
{
    #region Fields
    /// <summary>
    /// Used only by OnEnable for items that start selected; the highlight tween uses
    /// highlightOptions.targetScale.
    /// </summary>
    Vector3 targetScale = new Vector3(1.1f, 1.1f, 1.1f);
    Vector3 originalScale;
    
    [SerializeField]
    private bool useOriginalScale = true;
    
    [SerializeField]
    private bool startSelected = false;

    [SerializeField]
    private bool forceInitialScale;

    [SerializeField]
    private iTweenScaleOptions highlightOptions;

    [SerializeField]
    private iTweenScaleOptions unhighlightOptions;
    #endregion
    
    #region Public Methods
    void Awake()
    {
        originalScale = transform.localScale;

        if (!useOriginalScale)
        {
            return;
        }
        unhighlightOptions.targetScale = originalScale;
    }

	void OnEnable() 
    {
        if (!startSelected)
        {
            return;
        }

        transform.localScale = targetScale;
	}


    /// <summary>
    /// Called to highlight the menu item
    /// </summary>
    void OnHighlight()
    {
        // Stopping first keeps an unfinished tween from competing with the new one when highlight
        // changes quickly.
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, highlightOptions.GetHash());
    }

    /// <summary>
    /// Called to unhighlight the menu item
    /// </summary>
    void OnUnhighlight()
    {
        iTween.Stop(gameObject);
        iTween.ScaleTo(gameObject, unhighlightOptions.GetHash());
    }

    #endregion

	
}

[System.Serializable]
public class iTweenScaleOptions
{
    public Vector3 targetScale = new Vector3(1f, 1f, 1f);
    public iTween.EaseType easeType;
    public iTween.LoopType loopType;
    public float time;
    public bool ignoreTimeScale = true;

    public Hashtable GetHash()
    {
        // Packs the options under the key names iTween.ScaleTo reads.
        return iTween.Hash("scale", targetScale,
                           "easetype", easeType,
                           "looptype", loopType,
                           "time", time,
                           "ignoretimescale", ignoreTimeScale);
    }
}
