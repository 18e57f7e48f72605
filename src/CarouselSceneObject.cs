using UnityEngine;

/// <summary>
/// One icon of a CarouselSelector: it slides along the selector's path, fades, highlights, and when
/// triggered opens its options container.
/// </summary>
public class CarouselSceneObject : MonoBehaviour
{
    [SerializeField]
    private UIWidget[] _IconSprites;

    [SerializeField]
    private CarouselOptionsContainer _OptionsContainer;

    [SerializeField]
    private float _FadeTime = 0.2f;

    [SerializeField]
    private float _SelectedScale = 1.2f;

    private Vector3 _OriginalScale;

    /// <summary>
    /// The sprites show at the highlight alpha times the fade amount, so a fade in returns each
    /// icon to its own highlight.
    /// </summary>
    private float _HighlightAlpha = 1f;
    private float _FadeAmount = 1f;

    private float _PathPercent = 0.5f;
    private PathRoot _Path;

    public int Index { get; private set; }

    public CarouselSelector ParentSelector { get; private set; }

    /// <summary>
    /// Without assigned sprites the icon's own widgets are used; without an assigned container the
    /// first one below the icon is.
    /// </summary>
    protected virtual void Awake()
    {
        _OriginalScale = transform.localScale;

        if (_IconSprites == null || _IconSprites.Length == 0)
        {
            _IconSprites = GetComponents<UIWidget>();
        }

        if (_OptionsContainer == null)
        {
            CarouselOptionsContainer[] containers = GetComponentsInChildren<CarouselOptionsContainer>(true);
            if (containers.Length > 0)
            {
                _OptionsContainer = containers[0];
            }
        }
    }

    public void Initialize(CarouselSelector parent, int index)
    {
        ParentSelector = parent;
        Index = index;

        if (_OptionsContainer != null)
        {
            _OptionsContainer.SetParentIcon(this);
        }
    }

    /// <summary>
    /// Icons locked out of the current game version cannot be triggered.
    /// </summary>
    public bool IsSelectable()
    {
        DemoMenuItem demoItem = GetComponent<DemoMenuItem>();
        if (demoItem != null)
        {
            return DemoManager.IsItemAllowedInCurrentGameType(demoItem.AllowedGameVersions);
        }

        return true;
    }

    public virtual void IconSelected()
    {
        ScaleTo(_OriginalScale * _SelectedScale);
    }

    public virtual void IconDeselected()
    {
        ScaleTo(_OriginalScale);
    }

    public virtual void SetToFullHighlight()
    {
        SetSpriteAlpha(1f);
    }

    public virtual void SetToPartialHighlight()
    {
        SetSpriteAlpha(0.5f);
    }

    /// <summary>
    /// The other icons fade away and the options open; the carousel counts as animating until the
    /// options have faded in.
    /// </summary>
    public virtual void IconTriggered()
    {
        if (ParentSelector != null)
        {
            ParentSelector.HideUnselectedItems();
        }

        if (_OptionsContainer != null)
        {
            _OptionsContainer.SetParentIcon(this);
            SetParentIsAnimatingState(true);
            _OptionsContainer.Show();
        }
    }

    public void LeaveOptionsSelect()
    {
        if (_OptionsContainer != null)
        {
            SetParentIsAnimatingState(true);
            _OptionsContainer.Hide();
        }

        ResetPosition();
    }

    public void ForceHideOptionsContainer()
    {
        if (_OptionsContainer != null)
        {
            _OptionsContainer.ForceHide();
        }
    }

    /// <summary>
    /// Back to the start: no tween running, original scale, fully faded in, options closed.
    /// </summary>
    public void Reset()
    {
        iTween.Stop(gameObject);

        transform.localScale = _OriginalScale;
        _FadeAmount = 1f;
        ApplyAlpha();

        if (_OptionsContainer != null)
        {
            _OptionsContainer.Reset();
        }
    }

    /// <summary>
    /// Snaps the icon to the path point it was last sent to.
    /// </summary>
    public void ResetPosition()
    {
        if (_Path == null)
        {
            return;
        }

        iTween.StopByName(gameObject, "CarouselIconMove");
        transform.position = GetPathPoint(_Path, _PathPercent);
    }

    public void TweenToPercent(float percent, PathRoot path)
    {
        _PathPercent = percent;
        _Path = path;

        if (path == null || path.PathNodes == null || path.PathNodes.Length == 0)
        {
            return;
        }

        float moveTime = ParentSelector != null ? ParentSelector.MoveTime : 0.15f;

        iTween.StopByName(gameObject, "CarouselIconMove");
        iTween.MoveTo(gameObject, iTween.Hash(
            "name", "CarouselIconMove",
            "position", GetPathPoint(path, percent),
            "time", moveTime,
            "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// Percent runs along the path's length; values outside 0..1 stay at the path's ends.
    /// </summary>
    private static Vector3 GetPathPoint(PathRoot path, float percent)
    {
        Transform[] nodes = path.PathNodes;
        if (nodes.Length == 1)
        {
            return nodes[0].position;
        }

        float totalLength = 0f;
        for (int i = 1; i < nodes.Length; i++)
        {
            totalLength += Vector3.Distance(nodes[i - 1].position, nodes[i].position);
        }

        float remaining = Mathf.Clamp01(percent) * totalLength;
        for (int i = 1; i < nodes.Length; i++)
        {
            float segmentLength = Vector3.Distance(nodes[i - 1].position, nodes[i].position);
            if (remaining <= segmentLength && segmentLength > 0f)
            {
                return Vector3.Lerp(nodes[i - 1].position, nodes[i].position, remaining / segmentLength);
            }

            remaining -= segmentLength;
        }

        return nodes[nodes.Length - 1].position;
    }

    public void FadeIconIn()
    {
        TweenFade(1f);
    }

    public void FadeIconOut()
    {
        TweenFade(0f);
    }

    private void TweenFade(float target)
    {
        iTween.StopByName(gameObject, "CarouselIconFade");
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", "CarouselIconFade",
            "from", _FadeAmount,
            "to", target,
            "time", _FadeTime,
            "easetype", iTween.EaseType.easeInOutQuad,
            "onupdate", "FadeUpdate"));
    }

    private void FadeUpdate(float fadeAmount)
    {
        _FadeAmount = fadeAmount;
        ApplyAlpha();
    }

    /// <summary>
    /// Hides or shows the icon's sprites only, so an options container below the icon stays up.
    /// </summary>
    public void SetActiveState(bool isActive)
    {
        foreach (UIWidget sprite in _IconSprites)
        {
            if (sprite != null)
            {
                sprite.enabled = isActive;
            }
        }
    }

    public void SetParentIsAnimatingState(bool isAnimating)
    {
        if (ParentSelector != null)
        {
            ParentSelector.IsAnimating = isAnimating;
        }
    }

    public void SetSpriteAlpha(float alpha)
    {
        _HighlightAlpha = alpha;
        ApplyAlpha();
    }

    /// <summary>
    /// Tints the sprites and keeps their current alpha.
    /// </summary>
    public void SetSpriteColorOverlay(Color color)
    {
        foreach (UIWidget sprite in _IconSprites)
        {
            if (sprite != null)
            {
                sprite.color = new Color(color.r, color.g, color.b, sprite.alpha);
            }
        }
    }

    private void ApplyAlpha()
    {
        if (_IconSprites == null)
        {
            return;
        }

        foreach (UIWidget sprite in _IconSprites)
        {
            if (sprite != null)
            {
                sprite.alpha = _HighlightAlpha * _FadeAmount;
            }
        }
    }

    private void ScaleTo(Vector3 scale)
    {
        iTween.StopByName(gameObject, "CarouselIconScale");
        iTween.ScaleTo(gameObject, iTween.Hash(
            "name", "CarouselIconScale",
            "scale", scale,
            "time", ParentSelector != null ? ParentSelector.MoveTime : 0.15f,
            "easetype", iTween.EaseType.easeOutQuad));
    }
}
