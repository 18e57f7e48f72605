using UnityEngine;

/// <summary>
/// The screen effects over the gameplay camera. They are switched on and off together by the
/// screen effects option. Slow motion ramps the bloom of the effect material up and back down;
/// the chromatic aberration goes back to its rest value when slow motion ends.
/// </summary>
public class PostEffectController : SingletonBase<PostEffectController>
{
	/// <summary>
	/// The image effects on the camera, enabled while the option is on.
	/// </summary>
	[SerializeField]
	private Behaviour[] _ScreenEffects = new Behaviour[0];
	[SerializeField]
	private Material _EffectMaterial;
	[SerializeField]
	private float _RestBloom = 0f;
	[SerializeField]
	private float _SlowMotionBloom = 1.5f;
	[SerializeField]
	private float _RestAberration = 0f;

	private float _Bloom;
	private float _BloomFrom;
	private float _BloomTo;
	private float _BloomRampStart;
	private float _BloomRampDuration;
	private bool _IsRampingBloom;

	public static void SetEffectEnabled(bool isEnabled)
	{
		Instance.ApplyEffectEnabled(isEnabled);
	}

	public void RampUpBloom(float duration)
	{
		StartBloomRamp(_SlowMotionBloom, duration);
	}

	public void RampDownBloom(float duration)
	{
		StartBloomRamp(_RestBloom, duration);
	}

	public void ResetAberration()
	{
		SetMaterialValue("_Aberration", _RestAberration);
	}

	/// <summary>
	/// The saved option applies from the start.
	/// </summary>
	private void Start()
	{
		_Bloom = _RestBloom;
		SetMaterialValue("_Bloom", _Bloom);
		ApplyEffectEnabled(GameOptions.AllowScreenEffects);
	}

	/// <summary>
	/// Ramps run on real time, as slow motion scales game time down.
	/// </summary>
	private void Update()
	{
		if (!_IsRampingBloom)
		{
			return;
		}

		float progress = _BloomRampDuration > 0f ? (Time.realtimeSinceStartup - _BloomRampStart) / _BloomRampDuration : 1f;
		if (progress >= 1f)
		{
			_Bloom = _BloomTo;
			_IsRampingBloom = false;
		}
		else
		{
			_Bloom = Mathf.Lerp(_BloomFrom, _BloomTo, progress);
		}
		SetMaterialValue("_Bloom", _Bloom);
	}

	private void StartBloomRamp(float target, float duration)
	{
		_BloomFrom = _Bloom;
		_BloomTo = target;
		_BloomRampStart = Time.realtimeSinceStartup;
		_BloomRampDuration = duration;
		_IsRampingBloom = true;
	}

	private void ApplyEffectEnabled(bool isEnabled)
	{
		foreach (Behaviour screenEffect in _ScreenEffects)
		{
			if (screenEffect != null)
			{
				screenEffect.enabled = isEnabled;
			}
		}
	}

	private void SetMaterialValue(string propertyName, float value)
	{
		if (_EffectMaterial != null)
		{
			_EffectMaterial.SetFloat(propertyName, value);
		}
	}
}
