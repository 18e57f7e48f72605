using UnityEngine;

/// <summary>
/// Shows the taunt sprites and plays the taunt clip, with a cooldown between accepted taunts.
/// </summary>
public class TauntController : MonoBehaviour
{
    [SerializeField]
    private tk2dSprite[] _TauntSprites;
    [SerializeField]
    private string _AnimationClip;
    [SerializeField]
    private float _TauntDelay = 2.5f;

    [SerializeField]
    private float _AlphaValue;
    private float _ElapsedTime;

    private InGameAchievementTracker _TauntTracker;

    /// <summary>
    /// used for not letting the same character taunt too many times.
    /// </summary>
    private bool _AllowTaunt = true;

	// Use this for initialization
    void Start()
    {
        SetSpriteAlpha( 0.0f );

        _TauntTracker = new InGameAchievementTracker( AchievementName.ComeAtMeBro, 25 );
	}

    private void SetSpriteAlpha( float alphaValue )
    {
        if( _TauntSprites == null )
        {
            return;
        }

        for( int i = 0; i < _TauntSprites.Length; i++ )
        {
            tk2dSprite sprite = _TauntSprites[i];
            sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alphaValue );
        }
    }

    public void SetColor( Color targetColor )
    {
        if( _TauntSprites == null )
        {
            return;
        }

        for( int i = 0; i < _TauntSprites.Length; i++ )
        {
            tk2dSprite sprite = _TauntSprites[i];
            sprite.color = targetColor;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        // if we do not allow tauting, we need to increment delta time so we can wait for a while to taut again.
        if( !_AllowTaunt )
        {
            // The cooldown counts in scaled time, so it does not advance while Time.timeScale is
            // 0.
            _ElapsedTime += Time.deltaTime;

            if( _ElapsedTime > _TauntDelay )
            {
                _AllowTaunt = true;
                _ElapsedTime = 0f;
            }
        }

        // Alpha is rewritten from _AlphaValue every frame. This overrides the alpha of any color
        // passed to SetColor.
        SetSpriteAlpha( _AlphaValue );
	}

    public void Taunt()
    {
        // The object is activated even during cooldown. Only the tracker, sound and animation are
        // gated.
        gameObject.SetActive( true );

        if( _AllowTaunt )
        {
            _TauntTracker.IncrementValue();
            _AllowTaunt = false;
            SingletonBase<SFXManager>.Instance.PlayTaunt();

            // Play the animation.
            if( animation != null )
            {
                animation.Play( _AnimationClip );
            }
        }
    }

    private void TauntComplete()
    {
    }
}
