/*
 * Animates one result podium. Show activates it, sets up the rank sprite hidden, fills score
 * details and places dummies, then grows a resizing sprite to a height looked up by Rank. While
 * _IsAnimating is set between the resize start and complete handlers, FixedUpdate keeps the dummy
 * moving with the sprite. On completion, rank 1 gets the medal pop and the rank sprite is
 * revealed. Subclasses supply the height table, tint, dummy handling and score details through the
 * virtual hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseScorePodium : MonoBehaviour
{
	[SerializeField] protected TweenResizedSprite _ResizingSprite = null;
	[SerializeField] protected ScoreScreenDetails _ScoreDetails = null;
	[SerializeField] protected UIWidget[] _SpritesToTint = null;
	[SerializeField] protected GameObject _DummyMovementReference = null;
	[SerializeField] protected UILabel _RankLabel = null;
	[SerializeField] protected ScoreScreenRankSprite _RanksSprite = null;

	[SerializeField] protected GameObject _Medal = null;
	protected Vector3 _OriginalMedalScale;
	protected Vector3 _OriginalDummyPosition;

	private bool _IsAnimating = false;

	protected static Dictionary<int,int> _HeightAmounts = new Dictionary<int,int>()
	{
		{ 1, 660 },
		{ 2, 520 },
		{ 3, 450 },
		{ 4, 400 },
	};

	protected abstract Dictionary<int, int> GetHeightAmounts();

	public int Rank { get; set; }

	protected virtual void Awake()
	{
		// Kept so DelayMedalScale can restore the medal to this scale before every pop.
		_OriginalMedalScale = _Medal.transform.localScale;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		SetRankSprite();
		SetScoreDetails();
		SetupPlayerDummys();

		StartScale(GetHeight());
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		SetDummyState(false);
		HideMedal();
	}

	void SetRankSprite()
	{
		if (null == _RanksSprite) {
			return;
		}
		_RanksSprite.SetRank(Rank, GetRankShadowColor());
		_RanksSprite.Hide();
	}

	protected virtual Color GetRankShadowColor()
	{
		return Color.white;
	}

	/// <summary>
	/// Rank must be a key of the subclass table or the lookup throws KeyNotFoundException; for
	/// example, rank 2 in a four-rank table yields 520.
	/// </summary>
	private float GetHeight()
	{
		return GetHeightAmounts()[Rank];
	}

	protected void StartScale(float height)
	{
		if (null == _ResizingSprite) {
			return;
		}
		// Only the height changes; the width stays the current target width.
		_ResizingSprite.TargetSize = new Vector2(_ResizingSprite.TargetSize.x, height);
		_ResizingSprite.StartCallbackObject = gameObject;
		// Scaling begins at the end of this frame, after the setup done in Show.
		StartCoroutine(DelayScaleByFrame());
	}

	private void OnResizedSpriteStart()
	{
		_IsAnimating = true;

		SingletonBase<SFXManager>.Instance.PlaySound("SFX_UIWindowExpand", 1f, false);
	}

	/// <summary>
	/// Rank 1 shows the medal and the first-place sound, and other ranks get the stop sound; the
	/// rank sprite hidden in SetRankSprite appears only now.
	/// </summary>
	private void OnResizedSpriteComplete()
	{
		_IsAnimating = false;

		if (1 == Rank) {
			ShowMedal();
			SingletonBase<SFXManager>.Instance.PlaySound("SFX_PodiumFirst", 0.9f, true);
		} else {
			SingletonBase<SFXManager>.Instance.PlaySound("SFX_PodiumStop", 0.9f, true);
		}
		
		ShowRankSprite();
	}

	void ShowRankSprite()
	{
		if (null == _RanksSprite) {
			return;
		}
		_RanksSprite.Show();
	}

	private void FixedUpdate()
	{
		if (!_IsAnimating) {
			return;
		}
		MoveDummyPosition();
	}

	private IEnumerator DelayScaleByFrame()
	{
		yield return new WaitForEndOfFrame();
		_ResizingSprite.ScaleToTargetSize();
	}
	
	protected void SetTintColor(Color targetColor)
	{
		foreach (var sprite in _SpritesToTint) {
			sprite.color = targetColor;
		}
	}

	public void ShowMedal()
	{
		if (null == _Medal) {
			return;
		}
		
		_Medal.SetActive(true);
		StartCoroutine(DelayMedalScale());
	}

	/// <summary>
	/// Restoring the scale and stopping the named tween first keeps an interrupted pop from
	/// compounding. ScaleFrom then starts at 1.35 times and settles back, so a scale of 1 runs from
	/// 1.35 down to 1 over 0.45 s.
	/// </summary>
	private IEnumerator DelayMedalScale()
	{
		_Medal.transform.localScale = _OriginalMedalScale;
		iTween.StopByName(_Medal, "MedalScale");
		
		yield return new WaitForEndOfFrame();
		
		var hash = iTween.Hash("scale", _Medal.transform.localScale * 1.35f, 
			"time", 0.45f,
			"name", "MedalScale",
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutElastic);
		iTween.ScaleFrom(_Medal, hash);
	}

	private void HideMedal()
	{
		if (null == _Medal) {
			return;
		}
		_Medal.SetActive(false);
	}
	
	/// <summary>
	/// Resets only the resizing sprite; visibility is left to Hide.
	/// </summary>
	public void Reset()
	{
		ResetTweenSprites();
	}
	
	void ResetTweenSprites()
	{
		if (null == _ResizingSprite) {
			return;
		}
		_ResizingSprite.Reset();
	}
	
	/// <summary>
	/// By default this only places the dummy once before the resize starts.
	/// </summary>
	protected virtual void SetupPlayerDummys()
	{
		MoveDummyPosition();
	}
	
	protected virtual void SetDummyState(bool isEnabled) { }
	protected virtual void MoveDummyPosition() { }
	public virtual void SetScoreDetails() { }
}
