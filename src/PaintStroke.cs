/*
 * Animates a paint-stroke widget behind a target UI widget while the target is highlighted. Awake
 * sets a starting size of zero width at the target's height minus half the vertical offset. It
 * places the stroke to the left of the target according to the target's pivot and hides the
 * sprites. Highlighting shows the sprites and tweens the width from zero to the target's width
 * plus twice the horizontal offset. Re-localizing the target replays the animation while
 * highlighted, and Reset or OnDisable shrink the stroke and restore a white tint.
 */
using UnityEngine;
using System.Collections;

public class PaintStroke : BasePaintStroke {
    private Vector2 _StartingSize;
    [SerializeField] private float _StrokeTime = 0.25f;
    [SerializeField] private iTween.EaseType _StrokeEaseType = iTween.EaseType.easeInOutExpo;
    [SerializeField] private Vector2 _SizeOffset = new Vector2(40f, 20f);

    protected override void Awake() {
        base.Awake();

        CalculateStartingValues();
        SetSpriteStates(false);

        if (_TargetUIWidget != null) {
            var targetUILocalize = _TargetUIWidget.GetComponent<UILocalize>();
            if (targetUILocalize != null) {
                targetUILocalize.OnLocalized += this.WidgetOnLocalized;
            }
        }
    }

    private void WidgetOnLocalized() {
        OnLocalize();
    }

    private void OnLocalize() {
        if (this._IsHighlighted) {
            StartPaintStrokeAnimation();
        }
    }

    private void CalculateStartingValues() {
        int targetHeight = this._TargetUIWidget.height;
        // Example: a target height of 60 with the default offset (40, 20) gives a starting size of
        // (0, 50).
        this._StartingSize = new Vector2(0, targetHeight - _SizeOffset.y/2); //minus the size offset to try to center the paintstroke
        SetPaintStrokeSize(this._StartingSize);
        DetermineStrokePosition();
    }

    private void DetermineStrokePosition() {
        float strokePositionX = this.transform.localPosition.x;

        // Each case puts x one horizontal offset to the left of the target's left edge: Center
        // subtracts half the width, Right the full width, Left nothing. Example: Center pivot at x
        // 100, width 200 and offset 40 give -40. Other pivots keep the current x.
        switch (_TargetUIWidget.pivot) {
            case UIWidget.Pivot.Center:
                strokePositionX = _TargetUIWidget.transform.localPosition.x - _TargetUIWidget.width / 2f - _SizeOffset.x;
                break;
            case UIWidget.Pivot.Right:
                strokePositionX = _TargetUIWidget.transform.localPosition.x - _TargetUIWidget.width - _SizeOffset.x;
                break;
            case UIWidget.Pivot.Left:
                strokePositionX = _TargetUIWidget.transform.localPosition.x - _SizeOffset.x;
                break;
        }

        // Only x is multiplied by this object's local scale; y is copied from the target unscaled.
        this.transform.localPosition = new Vector3(strokePositionX * this.transform.localScale.x, this._TargetUIWidget.transform.localPosition.y, this.transform.localPosition.z);
    }

    private void OnHighlight() {
        this._IsHighlighted = true;
        StartPaintStrokeAnimation();
    }

    private void StartPaintStrokeAnimation() {
        // Position is recomputed on each highlight, but the height is not, because _StartingSize
        // is fixed in Awake.
        DetermineStrokePosition();

        SetSpriteStates(true);
        SetPaintStrokeSize(_StartingSize);
        // Tweens from 0 to the target width plus both offsets, for example 200 + 2 × 40 = 280 with
        // the defaults.
        SetWidgetToSize(_TargetUIWidget.localSize.x + _SizeOffset.x * 2);
        TintSprites();

        TweenTintWidget();
    }

    private void OnDisable() {
        SetPaintStrokeSize(_StartingSize);
        TintWidget(Color.white);
    }

    private float GetPaintStrokeWidth() {
        return this._TargetUIWidget.localSize.x + _SizeOffset.x * 2;
    }

    void OnUnhighlight() {
        Reset();
    }

    public void Reset() {
        this._IsHighlighted = false;
        TintWidget(Color.white);
        SetPaintStrokeSize(_StartingSize);
        SetSpriteStates(false);
        // Stopping the tween keeps a running animation from widening the stroke again after the
        // reset.
        iTween.Stop(this.gameObject);
    }


    private void SetWidgetToSize(float targetWidth){
        // ignoretimescale keeps the stroke animating while Time.timeScale is 0.
        Hashtable paintStrokeHash = iTween.Hash("from", 0f,
                                     "to", targetWidth, 
                                     "time", _StrokeTime, 
                                     "easetype", _StrokeEaseType, 
                                     "onupdate", "PaintStrokeSizeUpdate", 
                                     "ignoretimescale", true);

        iTween.ValueTo(this.gameObject, paintStrokeHash);
    }

    /// <summary>
    /// iTween calls this by name through onupdate with each interpolated width, so renaming it
    /// stops the animation without an error.
    /// </summary>
    void PaintStrokeSizeUpdate(float newWidth){
        SetPaintStrokeWidth(newWidth);
    }

    private void SetPaintStrokeWidth(float targetWidth) {
        SetPaintStrokeSize(new Vector2(targetWidth, this._StartingSize.y));
    }

    private void SetPaintStrokeSize(Vector2 targetSize) {
        if (_PaintStrokeWidget == null) {
            return;
        }
        // Sizes are truncated to integers, so 50.9 becomes 50.
        this._PaintStrokeWidget.SetDimensions((int)targetSize.x, (int)targetSize.y);
    }

    private void OnReset() {
        SetPaintStrokeSize(_StartingSize);
        SetSpriteStates(false);
    }

    public void Hide() {
        OnReset();
    }
}
