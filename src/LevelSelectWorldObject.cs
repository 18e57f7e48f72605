/*
 * Highlights a world icon in a carousel. Selection applies a (1,1,1) overlay and turns its
 * particle children on. Deselection applies a half-strength (0.5,0.5,0.5) overlay and turns them
 * off.
 */
using UnityEngine;

public class LevelSelectWorldObject : CarouselSceneObject
{
    [SerializeField]
    public int worldNumber = 0;

    private ParticleSystem[] _Particles;

    protected override void Awake()
    {
        // Without includeInactive, only particle systems on objects active at Awake are collected
        // and later toggled.
        _Particles = GetComponentsInChildren<ParticleSystem>();

        SetParticleSystemState(false);
        base.Awake();
    }

    public override void IconSelected()
    {
        SetToFullHighlight();
        SetParticleSystemState(true);

        base.IconSelected();
    }

    public override void IconDeselected()
    {
        SetToPartialHighlight();
        SetParticleSystemState(false);

        base.IconDeselected();
    }

    public override void SetToFullHighlight()
    {
        SetSpriteColorOverlay(new Color(1f, 1f, 1f));

        base.SetToFullHighlight();
    }

    public override void SetToPartialHighlight()
    {
        SetSpriteColorOverlay(new Color(0.5f, 0.5f, 0.5f));

        base.SetToPartialHighlight();
    }

    public override void IconTriggered()
    {
        base.IconTriggered();
    }

    private void SetParticleSystemState(bool isEnabled)
    {
        foreach(ParticleSystem ps in _Particles)
        {
            ps.gameObject.SetActive(isEnabled);
        }
    }
}
