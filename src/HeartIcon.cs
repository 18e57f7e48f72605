using UnityEngine;

/// <summary>
/// One heart in a HUD row: a life in PlayerGUI, a power level in BlastopusBombGUI. Hidden hearts
/// are inactive; AnimateIn pops a shown heart in from nothing.
/// </summary>
public class HeartIcon : MonoBehaviour
{
	[SerializeField]
	private UISprite _HeartSprite;
	[SerializeField]
	private float _AnimateTime = 0.3f;

	private Vector3 _OriginalScale;
	private bool _HasOriginalScale;

	/// <summary>
	/// Hearts are often reached while still inactive, before Awake has run, so the sprite and
	/// scale are looked up on first use.
	/// </summary>
	private UISprite HeartSprite
	{
		get
		{
			if (_HeartSprite == null)
			{
				_HeartSprite = GetComponent<UISprite>();
			}
			return _HeartSprite;
		}
	}

	public void Show()
	{
		StoreOriginalScale();
		iTween.Stop(gameObject);
		transform.localScale = _OriginalScale;
		NGUITools.SetActive(gameObject, true);
	}

	/// <summary>
	/// Animated, the heart shrinks away before it goes inactive.
	/// </summary>
	public void Hide(bool animate)
	{
		StoreOriginalScale();
		if (!animate || !gameObject.activeInHierarchy)
		{
			HideComplete();
			return;
		}

		iTween.Stop(gameObject);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero,
												"time", _AnimateTime,
												"easetype", iTween.EaseType.easeInBack,
												"oncomplete", "HideComplete"));
	}

	/// <summary>
	/// Only shown hearts pop in; hidden ones stay hidden.
	/// </summary>
	public void AnimateIn()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		StoreOriginalScale();
		iTween.Stop(gameObject);
		transform.localScale = _OriginalScale;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero,
												"time", _AnimateTime,
												"easetype", iTween.EaseType.easeOutBack));
	}

	public void SetColor(Color color)
	{
		if (HeartSprite != null)
		{
			HeartSprite.color = color;
		}
	}

	private void HideComplete()
	{
		iTween.Stop(gameObject);
		transform.localScale = _OriginalScale;
		NGUITools.SetActive(gameObject, false);
	}

	private void StoreOriginalScale()
	{
		if (!_HasOriginalScale)
		{
			_OriginalScale = transform.localScale;
			_HasOriginalScale = true;
		}
	}
}
