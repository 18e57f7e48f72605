/*
 * Tints every sprite under a paint stroke with one color, and tints a separate target widget
 * either at once or by a short tween from white. Awake gathers the sprites and applies the
 * starting tint; later tint calls store the new colors and reapply them.
 */
using System.Collections;

using UnityEngine;

public class BasePaintStroke : MonoBehaviour
{
    [SerializeField]
    protected UIWidget _TargetUIWidget;
	
	[SerializeField]
	private bool _ForceWidgetTint = false;
	
	protected UISprite[] _StrokeSprites;
	protected UIWidget _PaintStrokeWidget;
    protected bool _IsHighlighted;

    [SerializeField]
    protected Color _HighlightedColor = new Color(1f, 0f, 1f, 1f);
    protected Color _TargetTintColor = Color.black;
    protected Color _TargetWidgetHighlightColor = Color.white;

    protected virtual void Awake()
    {
        // Black marks the tint as unset, so it falls back to the highlight color; a black tint set
        // before Awake is replaced too.
        if (_TargetTintColor == Color.black)
            _TargetTintColor = _HighlightedColor;

        _PaintStrokeWidget = GetComponent<UIWidget>();
        // Including inactive children keeps sprites hidden by SetSpriteStates in the array.
        _StrokeSprites = GetComponentsInChildren<UISprite>(true);

        SetTintColor(_TargetTintColor);
    }

    private void OnEnable()
    {
        if (!_IsHighlighted)
        {
        }
    }

    public void SetTintColor(Color targetColor)
    {
        _TargetTintColor = targetColor;
        TintSprites();
    }
    public void SetTintColor(Color targetColor, Color targetWidgetColor)
    {
        SetTintColor(targetColor); 

        _TargetWidgetHighlightColor = targetWidgetColor;
        // Otherwise the widget color is only stored, for a later tween to use.
        if (_IsHighlighted || _ForceWidgetTint)
        {
            TintWidget(_TargetWidgetHighlightColor);
        }
    }

    protected void TintSprites()
    {
        if (_StrokeSprites == null)
            return;

        foreach (UISprite sprite in _StrokeSprites)
            sprite.color = _TargetTintColor;        
    }

    public void TintWidget(Color targetColor)
    {
        if (_TargetUIWidget == null)
            return;

        _TargetUIWidget.color = targetColor;
    }

    protected void TweenTintWidget()
    {
        StartCoroutine(DelayTweenTintWidget());
    }

    IEnumerator DelayTweenTintWidget()
    {
        // Stopping the named tween first keeps a restart from fighting one still running.
        iTween.StopByName(gameObject, "WidgetTintTween");
        TintWidget(Color.white);
        // Waiting a frame lets the white tint show before the 0.3-second tween to the stored color
        // begins.
        yield return new WaitForEndOfFrame();
        iTween.ValueTo(gameObject, iTween.Hash("from", Color.white, "to", _TargetWidgetHighlightColor, "time", 0.3f, "onupdate", "TweenTintWidgetUpdate", "name", "WidgetTintTween"));
    }

    void TweenTintWidgetUpdate(Color targetColor)
    {
        TintWidget(targetColor);
    }

    protected void SetSpriteStates(bool isEnabled)
    {
        foreach (UISprite sprite in _StrokeSprites)
        {
            sprite.gameObject.SetActive(isEnabled);
        }
    }
}
