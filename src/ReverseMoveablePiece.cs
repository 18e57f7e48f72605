/*
 * On MoveComplete, reverses the piece's positions and restarts its tween so it travels back.
 */
using UnityEngine;

[RequireComponent(typeof(MoveablePiece))]
public class ReverseMoveablePiece : MonoBehaviour 
{
	private void MoveComplete()
	{
		MoveablePiece piece = GetComponent<MoveablePiece>();
		piece.positions.Reverse();
		piece.ResetTween();
	}
}
