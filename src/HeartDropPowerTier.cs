/*
 * Serializable settings for one power tier, read only through getters: points it is worth, power
 * it costs, active life span, spawn time, target scale and heart colour.
 */
using UnityEngine;

[System.Serializable]
public class HeartDropPowerTier {
	[SerializeField] private int _PointValue;
	[SerializeField] private int _PowerAmount;
	[SerializeField] private float _LifeSpan;
	/// <summary>
	/// The editor ranges keep spawn time between 0.8 and 5 seconds and scale between 1 and 3.
	/// </summary>
	[SerializeField][Range(0.8f, 5f)] private float _SpawnTime = 1f;
	[SerializeField][Range(1f,3f)] private float _ScaleAmount;
	[SerializeField] private Color _HeartColor = Color.white;

	public int PointValue {
		get {
			return _PointValue;
		} 
	}

	public int PowerAmount {
		get {
			return _PowerAmount;
		}
	}

	public float LifeSpan {
		get {
			return _LifeSpan;
		}
	}

	public float SpawnTime {
		get{
			return _SpawnTime;
		}
	}

	public float ScaleAmount {
		get {
			return _ScaleAmount;
		}
	}

	public Color HeartColor {
		get {
			return _HeartColor;
		}
	}
}
