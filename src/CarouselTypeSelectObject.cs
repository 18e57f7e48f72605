/*
 * Shows an icon's selection state in three ways: sprite alpha, a FluorescentSignGlow and an
 * optional description widget. Full highlight means alpha 1, glow on and description shown.
 * Partial highlight means alpha 0.5, glow off and description hidden. IconSelected and
 * IconDeselected run the base behaviour first and then apply the matching highlight. A missing
 * glow component or description widget is skipped.
 */
using UnityEngine;

public class CarouselTypeSelectObject : CarouselSceneObject
{
    [SerializeField]
    private UIWidget _MatchDescription;

    private FluorescentSignGlow _GlowComponent;
    protected override void Awake()
    {
        _GlowComponent = GetComponent<FluorescentSignGlow>();
        base.Awake();
    }

    public override void IconSelected()
    {
        base.IconSelected();

        SetToFullHighlight();
    }

    public override void IconDeselected()
    {
        base.IconDeselected();

        SetToPartialHighlight();
    }

    public override void SetToFullHighlight()
    {
        // The extra effects are applied before the base highlight logic runs.
        SetSpriteAlpha(1);
        SetGlowState(true);
        SetDescriptionWidgetState(true);
        base.SetToFullHighlight();
    }

    public override void SetToPartialHighlight()
    {
        SetSpriteAlpha(0.5f);
        SetGlowState(false);
        SetDescriptionWidgetState(false);
        base.SetToPartialHighlight();   
    }

    private void SetDescriptionWidgetState(bool isEnabled)
    {
        if (_MatchDescription == null)
            return;

        _MatchDescription.gameObject.SetActive(isEnabled);
    }

    private void SetGlowState(bool isEnabled)
    {
        if (_GlowComponent == null)
            return;

        // When this object has no FluorescentSignGlow, the field stays null and the early return
        // skips the glow step.
        _GlowComponent.IsGlowEnabled = isEnabled;

    }

}
