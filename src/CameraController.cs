using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gameplay camera: follows the middle of the players inside the level's camera boundary and,
/// in versus, zooms out as they spread apart. Shakes only while the camera shake option is on.
/// </summary>
public class CameraController : SingletonBase<CameraController>
{
	/// <summary>
	/// The camera that is moved; the main camera when unset.
	/// </summary>
	[SerializeField]
	private Camera _Camera;
	/// <summary>
	/// What ShakeUI shakes, e.g. the UI camera.
	/// </summary>
	[SerializeField]
	private Transform _UIShakeTarget;
	[SerializeField]
	private float _FollowSpeed = 4f;
	[SerializeField]
	private ZoomInfo _ZoomInfo = new ZoomInfo();
	[SerializeField]
	private Vector3 _DefaultShakeAmount = new Vector3(0.5f, 0.5f, 0f);
	[SerializeField]
	private Vector3 _UIShakeAmount = new Vector3(0.03f, 0.03f, 0f);
	[SerializeField]
	private float _UIShakeTime = 0.25f;

	private static List<Player> _Players = new List<Player>();
	private static GameObject _UFOPlayer;

	/// <summary>
	/// The area the camera's centre is kept in, read from the current level when first needed.
	/// </summary>
	private RectangularBounds _CameraZone;

	private bool _HasFollowPosition;
	private Vector3 _FollowPosition;

	private Vector3 _ShakeAmount;
	private float _ShakeStartTime;
	private float _ShakeEndTime;
	private GameObject _ShakeSender;
	private bool _HasShakeSender;

	private Vector3 _UIRestPosition;
	private float _UIShakeEndTime;
	private bool _IsShakingUI;

	/// <summary>
	/// Forgets every followed player and stops any shake.
	/// </summary>
	public static void Reset()
	{
		_Players.Clear();
		_UFOPlayer = null;

		if (instance != null)
		{
			instance.StopShakes();
		}
	}

	public static void AddPlayer(Player player)
	{
		if (player != null && !_Players.Contains(player))
		{
			_Players.Add(player);
		}
	}

	public static void RemovePlayer(Player player)
	{
		_Players.Remove(player);
	}

	public static void AddUFOPlayer(GameObject ufoPlayer)
	{
		_UFOPlayer = ufoPlayer;
	}

	/// <summary>
	/// Shakes the camera by up to amount (the default amount when null) each way, fading out over
	/// time seconds from delay seconds on. A shake started for a sender stops early when the sender
	/// is destroyed or switched off.
	/// </summary>
	public void Shake(float time, Vector3? amount = null, float delay = 0f, GameObject sender = null)
	{
		if (!GameOptions.AllowCameraShake)
		{
			return;
		}

		_ShakeAmount = amount.HasValue ? amount.Value : _DefaultShakeAmount;
		_ShakeStartTime = Time.time + delay;
		_ShakeEndTime = Time.time + time;
		_ShakeSender = sender;
		_HasShakeSender = sender != null;
	}

	public void ShakeUI()
	{
		if (!GameOptions.AllowCameraShake || _UIShakeTarget == null)
		{
			return;
		}

		if (!_IsShakingUI)
		{
			_UIRestPosition = _UIShakeTarget.localPosition;
			_IsShakingUI = true;
		}
		_UIShakeEndTime = Time.time + _UIShakeTime;
	}

	/// <summary>
	/// Jumps straight to where the camera is heading, e.g. once a round's players have spawned.
	/// </summary>
	public void SnapToDestination()
	{
		Camera gameCamera = GetCamera();
		if (gameCamera == null)
		{
			return;
		}

		InitializeFollowPosition(gameCamera);

		Vector3 destination;
		float orthographicSize;
		if (TryGetDestination(gameCamera, out destination, out orthographicSize))
		{
			_FollowPosition = destination;
			if (!SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
			{
				gameCamera.orthographicSize = orthographicSize;
			}
			gameCamera.transform.position = _FollowPosition;
		}
	}

	/// <summary>
	/// Drops the boundary in use, so the camera reads the one of the level that is current when it
	/// next moves.
	/// </summary>
	public void ClearAllCameraZones()
	{
		_CameraZone = null;
	}

	private void LateUpdate()
	{
		UpdateUIShake();

		Camera gameCamera = GetCamera();
		if (gameCamera == null)
		{
			return;
		}

		InitializeFollowPosition(gameCamera);

		Vector3 destination;
		float orthographicSize;
		if (TryGetDestination(gameCamera, out destination, out orthographicSize))
		{
			float step = Mathf.Clamp01(_FollowSpeed * Time.deltaTime);
			_FollowPosition = Vector3.Lerp(_FollowPosition, destination, step);
			if (!SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
			{
				gameCamera.orthographicSize = Mathf.Lerp(gameCamera.orthographicSize, orthographicSize, step);
			}
		}

		gameCamera.transform.position = _FollowPosition + GetShakeOffset();
	}

	/// <summary>
	/// The middle of everything followed, clamped into the camera zone, and the size that shows
	/// them: MaxZoomLevel when they are MinPlayerDistance apart or closer, MinZoomLevel at
	/// MaxPlayerDistance or more. False when nothing is followed.
	/// </summary>
	private bool TryGetDestination(Camera gameCamera, out Vector3 destination, out float orthographicSize)
	{
		destination = Vector3.zero;
		orthographicSize = gameCamera.orthographicSize;

		_Players.RemoveAll(player => player == null);
		List<Vector3> positions = new List<Vector3>();
		foreach (Player player in _Players)
		{
			positions.Add(player.cameraHelper != null ? player.cameraHelper.position : player.GetPlayerPosition());
		}
		if (_UFOPlayer != null)
		{
			positions.Add(_UFOPlayer.transform.position);
		}

		if (positions.Count == 0)
		{
			return false;
		}

		float left = positions[0].x, right = positions[0].x, bottom = positions[0].y, top = positions[0].y;
		foreach (Vector3 position in positions)
		{
			left = Mathf.Min(left, position.x);
			right = Mathf.Max(right, position.x);
			bottom = Mathf.Min(bottom, position.y);
			top = Mathf.Max(top, position.y);
		}

		float x = (left + right) * 0.5f;
		float y = (bottom + top) * 0.5f;

		RectangularBounds zone = GetCameraZone();
		if (zone != null)
		{
			x = Mathf.Clamp(x, Mathf.Min(zone.LeftBound, zone.RightBound), Mathf.Max(zone.LeftBound, zone.RightBound));
			y = Mathf.Clamp(y, Mathf.Min(zone.BottomBound, zone.TopBound), Mathf.Max(zone.BottomBound, zone.TopBound));
		}
		destination = new Vector3(x, y, _FollowPosition.z);

		float spread = new Vector3(right - left, top - bottom, 0f).magnitude;
		float distanceRange = _ZoomInfo.MaxPlayerDistance - _ZoomInfo.MinPlayerDistance;
		float zoomOut = distanceRange > 0f ? Mathf.Clamp01((spread - _ZoomInfo.MinPlayerDistance) / distanceRange) : 1f;
		orthographicSize = Mathf.Lerp(_ZoomInfo.MaxZoomLevel, _ZoomInfo.MinZoomLevel, zoomOut);
		return true;
	}

	/// <summary>
	/// The camera starts from where the scene placed it, at that depth.
	/// </summary>
	private void InitializeFollowPosition(Camera gameCamera)
	{
		if (!_HasFollowPosition)
		{
			_FollowPosition = gameCamera.transform.position;
			_HasFollowPosition = true;
		}
	}

	private RectangularBounds GetCameraZone()
	{
		if (_CameraZone == null)
		{
			Level level = SingletonBase<LevelManager>.Instance.CurrentLevel;
			if (level != null && IsComplete(level.cameraBoundary))
			{
				_CameraZone = level.cameraBoundary;
			}
		}
		return _CameraZone;
	}

	private static bool IsComplete(RectangularBounds bounds)
	{
		return bounds != null && bounds.PositionTop != null && bounds.PositionBottom != null &&
			bounds.PositionLeft != null && bounds.PositionRight != null;
	}

	private Vector3 GetShakeOffset()
	{
		if (_HasShakeSender && (_ShakeSender == null || !_ShakeSender.activeInHierarchy))
		{
			_ShakeEndTime = 0f;
			_HasShakeSender = false;
		}

		float now = Time.time;
		if (now < _ShakeStartTime || now >= _ShakeEndTime)
		{
			return Vector3.zero;
		}

		float strength = (_ShakeEndTime - now) / (_ShakeEndTime - _ShakeStartTime);
		return RandomOffset(_ShakeAmount * strength);
	}

	private void UpdateUIShake()
	{
		if (!_IsShakingUI)
		{
			return;
		}

		if (_UIShakeTarget == null || Time.time >= _UIShakeEndTime)
		{
			StopUIShake();
			return;
		}

		_UIShakeTarget.localPosition = _UIRestPosition + RandomOffset(_UIShakeAmount);
	}

	private void StopShakes()
	{
		_ShakeEndTime = 0f;
		_HasShakeSender = false;
		StopUIShake();
	}

	private void StopUIShake()
	{
		if (_IsShakingUI && _UIShakeTarget != null)
		{
			_UIShakeTarget.localPosition = _UIRestPosition;
		}
		_IsShakingUI = false;
	}

	private static Vector3 RandomOffset(Vector3 amount)
	{
		return new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
	}

	private Camera GetCamera()
	{
		return _Camera != null ? _Camera : Camera.main;
	}
}
