/*
 * Counts bomb charges. Reset fills the meter to the maximum and each spawn takes one through
 * GetPower. A cancelled spawn returns one, and RestorePowerOverTime adds one per restore interval
 * up to the maximum. Every change except Reset raises PowerChanged with the new count.
 */
using UnityEngine;

public class BombPowerMeter : MonoBehaviour 
{
	[SerializeField]
		private int _MaxPower = 10;

	[SerializeField]
		private float _PowerRestoreTime = 1.0f;
	
	[SerializeField]
		private Texture2D _BombSprite;
	
	private Texture2D _SquareTexture;

	private int _PowerLeft;
	private float _ElapsedTime;
	
	public event System.Action<int> PowerChanged;
	
	public bool HasPower
	{
		get { return _PowerLeft > 0; }
	}
	
	public int MaxPower { get { return _MaxPower; } }
	
	private void Awake()
	{
		CreateSquareTexture();
		Reset();
	}
	
	private void CreateSquareTexture()
	{
		_SquareTexture = new Texture2D(1,1);
		_SquareTexture.SetPixel(0, 0, Color.white);
		_SquareTexture.Apply();
	}
	
	public void Reset()
	{
		_PowerLeft = _MaxPower;
		_ElapsedTime = 0.0f;
	}
	
	public int GetPower()
	{
		// Callers check HasPower before spawning; this method itself always returns 1.
		_PowerLeft--;
		InvokePowerChanged();
		return 1;
	}
	
	private void InvokePowerChanged()
	{
		if(PowerChanged != null)
		{
			PowerChanged(_PowerLeft);
		}
	}
	
	public void RestorePower(int powerAmount)
	{
		_PowerLeft += powerAmount;
		InvokePowerChanged();
	}
	
	public void RestorePowerOverTime()
	{
		_ElapsedTime += Time.deltaTime;
		if(_ElapsedTime >= _PowerRestoreTime)
		{
			// Subtracting instead of zeroing carries the leftover time. Example: interval 1,
			// elapsed 0.98 plus 0.05 gives 1.03, so 0.03 is carried over.
			_ElapsedTime -= _PowerRestoreTime;
			if(_PowerLeft < _MaxPower)
			{
				_PowerLeft++;
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_BombMeterTick", 1.0f, false);
				InvokePowerChanged();
			}
		}
	}
}
