using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawnPosition : MonoBehaviour
{
	[SerializeField]
	private SpawnDirection _Direction;
	[SerializeField]
	private Vector3 _CustomRotation;
	/// <summary>
	/// Has no entry for Custom, so GetRotation must return before looking Custom up here.
	/// </summary>
	private Dictionary<SpawnDirection, Vector3> _SpawnRotations = new Dictionary<SpawnDirection, Vector3>()
																{
																	{ SpawnDirection.Left,  new Vector3(0, 180, 180) },		// Facing Right
																	{ SpawnDirection.Right, new Vector3(0, 0, 180) },		// Facing Left
																	{ SpawnDirection.Down,  new Vector3(0, 0, 90) }			// Facing Up
																};

	public SpawnDirection Direction
	{
		get { return _Direction; }
	}

	private Vector3 GetRotation()
	{
		// If custom.... return custom rotation
		if (_Direction == SpawnDirection.Custom)
			return _CustomRotation;

		// A direction with no entry in the table, other than Custom, throws KeyNotFoundException.
		return _SpawnRotations[_Direction];
	}

	public Quaternion GetSpawnRotation()
	{
		// Convert the saved euler angles to quaternions for rotation
		return Quaternion.Euler(GetRotation());
	}

	public Vector3 GetPosition()
	{
		return transform.position;
	}
}
