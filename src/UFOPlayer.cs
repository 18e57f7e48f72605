using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UFO of the UFO mode, flown by an IUFOControl: the stick pushes it around the level (harder
/// while boost is held), and a force push knocks every narwhal within _ForcePushRadius away.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class UFOPlayer : MonoBehaviour
{
	[SerializeField]
	private float _Thrust = 30f;
	[SerializeField]
	private float _BoostMultiplier = 2f;
	[SerializeField]
	private float _ForcePushRadius = 6f;
	[SerializeField]
	private float _ForcePushStrength = 25f;

	private IUFOControl _Control;

	public void SetPlayerControl(IUFOControl control)
	{
		_Control = control;
	}

	/// <summary>
	/// The push is read every frame, since it fires on the frame the button goes down.
	/// </summary>
	private void Update()
	{
		if (_Control != null && _Control.CheckForcePush())
		{
			ForcePush();
		}
	}

	private void FixedUpdate()
	{
		if (_Control == null)
		{
			return;
		}

		Vector2 stick = _Control.GetJoystickVector();
		float thrust = _Control.CheckBoost() ? _Thrust * _BoostMultiplier : _Thrust;
		rigidbody.AddForce(new Vector3(stick.x, stick.y, 0f) * thrust);
	}

	/// <summary>
	/// Each narwhal is pushed once, however many of its colliders are in reach.
	/// </summary>
	private void ForcePush()
	{
		List<Player> pushedPlayers = new List<Player>();
		foreach (Collider collider in Physics.OverlapSphere(transform.position, _ForcePushRadius))
		{
			Player player;
			if (PlayerManager.TryGetPlayerFromCollider(collider, out player) && !pushedPlayers.Contains(player))
			{
				Vector3 direction = (player.GetPlayerPosition() - transform.position).normalized;
				player.AddImpulseToAllRigidbodies(direction * _ForcePushStrength);
				pushedPlayers.Add(player);
			}
		}
	}
}
